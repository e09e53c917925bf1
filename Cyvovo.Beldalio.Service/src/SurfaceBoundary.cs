/*
 * Streams a surface boundary in this order: the outer polygon, a counted list of inner polygons, a
 * representation point, then two counted lists of named polygons, outer before inner. Decode reads
 * in the same order. It decodes into the existing outer polygon and point objects but builds a new
 * inner polygon list. AssociatedRepresentationPointID is never written or read here, so it keeps
 * whatever value it held.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	public class SurfaceBoundary : IStreaming
	{
		Polyline m_outerPolygon = new Polyline();
		List<Polyline> m_innerPolygons = new List<Polyline>();

		Point m_representationPoint = new Point();
		
		List<KeyValuePair<string, Polyline>> m_associatedOuterPolygons = new List<KeyValuePair<string, Polyline>>();
		List<KeyValuePair<string, Polyline>> m_associatedInnerPolygons = new List<KeyValuePair<string, Polyline>>();

		public void Encode(BinaryStream stream)
		{
			m_outerPolygon.Encode (stream);

			int count = m_innerPolygons.Count;
			stream.Write(count);
			foreach (Polyline polygon in m_innerPolygons)
			{
				polygon.Encode(stream);
			}

			m_representationPoint.Encode (stream);
			EncodeAssociated(ref stream, m_associatedOuterPolygons);
			EncodeAssociated(ref stream, m_associatedInnerPolygons);
		}

		/// <summary>
		/// Each entry is written as its string key followed by its polyline, and DecodeAssociated
		/// reads back that same pair layout.
		/// </summary>
		private void EncodeAssociated(ref BinaryStream stream, List<KeyValuePair<string, Polyline>> associated)
		{
			stream.Write(associated.Count);
			foreach (var item in associated)
			{
				stream.Write(item.Key);
				item.Value.Encode(stream);
			}
		}

		public void Decode(BinaryStream stream)
		{
			m_outerPolygon.Decode(stream);

			int count=0;
			stream.Read(out count);
			// A fresh list is assigned here, so a list obtained earlier through InnerPolygons
			// keeps its old contents after Decode.
			m_innerPolygons = new List<Polyline>();
			for (int i = 0; i < count; i++)
			{
				Polyline poly = new Polyline();
				m_innerPolygons.Add(poly);
				poly.Decode(stream);
			}

			m_representationPoint.Decode(stream);
			// DecodeAssociated clears the lists already held before it adds to them.
			DecodeAssociated(ref stream, m_associatedOuterPolygons);
			DecodeAssociated(ref stream, m_associatedInnerPolygons);
		}

		private void DecodeAssociated(ref BinaryStream stream, List<KeyValuePair<string, Polyline>> associated)
		{
			int count;
			stream.Read(out count);
			// Clearing works on the same list objects in place. References obtained earlier
			// through AssociatedOuterPolygons or AssociatedInnerPolygons therefore see the decoded
			// entries, unlike InnerPolygons.
			associated.Clear();
			for (int i = 0; i < count; i++)
			{
				string str;
				stream.Read(out str);
				Polyline p = new Polyline();
				p.Decode(stream);
				KeyValuePair<string, Polyline> kvp = new KeyValuePair<string, Polyline>(str, p);
				associated.Add(kvp);
			}
		}

		public Polyline OuterPolygon
		{
			get { return m_outerPolygon; }
			set { m_outerPolygon = value; }
		}

		public List<Polyline> InnerPolygons
		{
			get { return m_innerPolygons; }
			set { m_innerPolygons = value; }

		}

		public Point RepresentationPoint
		{
			get { return m_representationPoint; }
			set { m_representationPoint = value; }
		}

		string m_associatedRepresentationPointID = "";
		public string AssociatedRepresentationPointID
		{
			get { return m_associatedRepresentationPointID; }
			set { m_associatedRepresentationPointID = value; }
		}

		public List<KeyValuePair<string, Polyline>> AssociatedOuterPolygons
		{
			get { return m_associatedOuterPolygons; }
			set { m_associatedOuterPolygons = value; }
		}
		public List<KeyValuePair<string, Polyline>> AssociatedInnerPolygons
		{
			get { return m_associatedInnerPolygons; }
			set { m_associatedInnerPolygons = value; }
		}
	}
}
