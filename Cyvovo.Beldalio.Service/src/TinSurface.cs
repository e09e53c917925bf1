using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// A triangulated surface streamed as three sections: boundary points, vertices, and index
	/// integers. Each section starts with its count.
	/// </summary>
	public class TinSurface : IStreaming
	{
		public TinSurface()
		{
			this.Boundary = new List<Point>();
			this.Vertices = new List<Point>();
			// The lists start out empty and not null, so Encode works on a new instance.
			this.Indexes = new List<int>();
		}
		/// <summary>
		/// The open polyline around the triangles - i.e. the Convex hull
		/// </summary>
		public List<Point> Boundary { get; set; }
		public List<Point> Vertices { get; set; }
		/// <summary>
		/// Each point refers to the Vertices - index 0 is first in vertice, index 1 is second in Vertices euler.
		/// String shall be OpenGL/Java3D compatible, i.e. counter-clockwise
		/// </summary>
		public List<int> Indexes { get; set; }

		public void Encode(BinaryStream stream)
		{
			//boundary
			stream.Write(this.Boundary.Count);
			foreach (Point p in this.Boundary)
			{
				p.Encode(stream);
			}

			//points
			stream.Write(this.Vertices.Count);
			foreach (Point p in this.Vertices)
			{
				p.Encode(stream);
			}
			//ids
			stream.Write(this.Indexes.Count);
			// The indexes point into Vertices. Three indexes make one triangle, so 6 entries
			// describe two triangles.
			foreach (int p in this.Indexes)
			{
				stream.Write(p);
			}
		}
		public void Decode(BinaryStream stream)
		{

			// Decode replaces all three lists instead of adding to them.
			this.Boundary = new List<Point>();
			this.Vertices = new List<Point>();
			this.Indexes = new List<int>();

			int s = 0;

			//boundary
			stream.Read(out s);
			for (int i = 0; i < s; i++)
			{
				Point p = new Point();
				p.Decode(stream);
				this.Boundary.Add(p);
			}

			//points
			stream.Read(out s);
			for (int i = 0; i < s; i++)
			{
				Point p = new Point();
				p.Decode(stream);
				this.Vertices.Add(p);
			}
			//ids
			stream.Read(out s);
			for (int i = 0; i < s; i++)
			{
				int entry;
				stream.Read(out entry);
				this.Indexes.Add(entry);
			}
		}
	}
}
