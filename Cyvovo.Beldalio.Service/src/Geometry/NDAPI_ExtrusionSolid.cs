/*
 * Describes a solid made from a bounding solid, an extrusion curve and a reference point, plus a
 * list of surface shells and a list of shell sections that carry an offset, placement dimensions,
 * reference directions and a reference location. Encode and Decode stream these members in one
 * fixed order after the base geometry data, and StreamSize adds up the type fields and the same
 * members. Decode clears and refills both lists in place, so an instance can be reused for
 * successive reads.
 */
using System;
using System.Collections.Generic;

using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_ExtrusionSolid : NDAPI_Solid
	{
        public NDAPI_BoundedSolid Boundary;
		public NDAPI_Curve ExtrusionCurve;
		public NDAPI_Point ReferencePoint;

		protected List<NDAPI_Surface> m_shells = new List<NDAPI_Surface>();
		protected List<ShellSection> m_shellSections = new List<ShellSection>();

		/// <summary>
		/// One section record, streamed in declaration order, with RefDirections preceded by its
		/// own count.
		/// </summary>
		public class ShellSection
		{
			public double LengthOffset;
			public int PlacementInDimension;
			public int PlacementOutDimension;
			public List<NDAPI_Point> RefDirections;
			public NDAPI_Point RefLocation;
		}

        public NDAPI_ExtrusionSolid()
			: base(13u)
		{ }

		public List<NDAPI_Surface> Shells
		{
			get { return m_shells; }
		}

		public void AddShell( NDAPI_Surface shell )
		{
			m_shells.Add(shell);
		}

		public void AddShellSection( ShellSection shellSection )
		{
			m_shellSections.Add(shellSection);
		}

		public List<ShellSection> ShellSections
		{
			get { return m_shellSections; }
		}

		public override bool HasUndifinedZ
		{
			get { return false; }
		}

		public override int StreamSize
		{
			get
			{
				return (
					DataSize.SizeOf(m_type) +
					DataSize.SizeOf(m_spatialAttributeTypeId) +
					DataSize.SizeOf(Boundary) +
					DataSize.SizeOf(ExtrusionCurve) +
					DataSize.SizeOf(ReferencePoint) +
					DataSize.SizeOf<NDAPI_Surface>(m_shells) +
					DataSize.SizeOf(m_shellSections)
				);
			}
		}

        public override void Encode( BinaryStream stream )
        {
            base.Encode(stream);

            Geometry.SaveToStream(stream, Boundary);

            Geometry.SaveToStream(stream, ExtrusionCurve);

            Geometry.SaveToStream(stream, ReferencePoint);

			stream.Write(m_shells.Count);
			foreach (var surface in m_shells)
                Geometry.SaveToStream(stream, surface);

			stream.Write(m_shellSections.Count);

			foreach (ShellSection section in m_shellSections)
			{
				stream.Write(section.LengthOffset);
				stream.Write(section.PlacementInDimension);
				stream.Write(section.PlacementOutDimension);


				// A null RefDirections list is written as count 0, and Decode turns count 0 back
				// into null, so an empty list also comes back as null after a round trip.
				int count = section.RefDirections == null ? 0 : section.RefDirections.Count;
				stream.Write(count);
				for (int i = 0; i < count; i++)
				{
					Geometry.SaveToStream(stream, section.RefDirections[i]);
				}

				Geometry.SaveToStream(stream, section.RefLocation);
			}
        }

        public override void Decode( BinaryStream stream )
        {
            base.Decode(stream);

            Boundary      = Geometry.CreateFromStream(stream) as NDAPI_BoundedSolid;
			ExtrusionCurve = Geometry.CreateFromStream(stream) as NDAPI_Curve;
			ReferencePoint = Geometry.CreateFromStream(stream) as NDAPI_Point;

			int count;
			stream.Read(out count);

			m_shells.Clear();

			// Entries that decode to null or to a non-surface are dropped, so Shells can end up
			// shorter than the stored count while the loop still runs the stored number of times.
			for (int i = 0; i < count; i++)
			{
				var surface = Geometry.CreateFromStream(stream) as NDAPI_Surface;
				if (surface != null)
					m_shells.Add(surface);
			}

            stream.Read(out count);

			m_shellSections.Clear();

			for (int i = 0; i < count; i++)
			{
				var section = new ShellSection();
				stream.Read(out section.LengthOffset);
				stream.Read(out section.PlacementInDimension);
				stream.Read(out section.PlacementOutDimension);

				int refcount;
				stream.Read(out refcount);

				if (refcount > 0)
				{
					if (section.RefDirections == null)
						section.RefDirections = new List<NDAPI_Point>();
                    else
                        section.RefDirections.Clear();

					for (int j = 0; j < refcount; j++)
						section.RefDirections.Add((NDAPI_Point)Geometry.CreateFromStream(stream));
				}
				else
				{
					section.RefDirections = null;
				}

				section.RefLocation = Geometry.CreateFromStream(stream) as NDAPI_Point;

				m_shellSections.Add(section);
			}
        }
	}
}
