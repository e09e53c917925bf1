using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// For rendering in client
	/// </summary>
	public class TriangleSet : IStreaming
	{
		/// <summary>
		/// Each point refers to the Vertices - index 0 is first in vertice, index 1 is second in Vertices euler.
		/// String shall be OpenGL/Java3D compatible, i.e. counter-clockwise
		/// </summary>
		public List<uint> Indexes { get; set; } = new List<uint>();
		/// <summary>
		/// The index list is streamed before the vertices, in the reverse order from TinSurface.
		/// </summary>
		public List<NDAPI_Point> Vertices { get; set; } = new List<NDAPI_Point>();


		/// <summary>
		/// The indexes are unsigned. Each one refers to a position in Vertices.
		/// </summary>
		public void Encode(BinaryStream stream)
		{
			stream.Write(this.Indexes.Count);
			foreach (uint uiVal in this.Indexes)
				stream.Write(uiVal);

			stream.Write(this.Vertices.Count);
			foreach (NDAPI_Point p in this.Vertices)
			{
				p.Encode(stream);
			}
		}


		public void Decode(BinaryStream stream)
		{
			int s;

			stream.Read(out s);
			// Decode clears the existing lists instead of adding to them.
			this.Indexes.Clear();
			for (int i = 0; i < s; i++)
			{
				uint uiVal;

				stream.Read(out uiVal);
				this.Indexes.Add(uiVal);
			}

			int iVertices;

			stream.Read(out iVertices);
			this.Vertices.Clear();
			for (int i = 0; i < iVertices; i++)
			{
				// The concrete geometry type comes from the stream. If the object is not an
				// NDAPI_Point, the cast gives null and null is added to the list.
				NDAPI_Point p = Geometry.Geometry.CreateFromStream(stream) as NDAPI_Point;

				this.Vertices.Add(p);
			}
		}
	}
}
