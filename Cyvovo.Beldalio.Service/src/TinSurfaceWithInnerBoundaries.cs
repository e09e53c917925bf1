using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// The same layout as TinSurface, with inner boundaries placed between the boundary and the
	/// vertices. Each inner boundary is a count followed by its points.
	/// </summary>
	public class TinSurfaceWithInnerBoundaries : IStreaming
	{
		/// <summary>
		/// The open polyline around the triangles - i.e. the Convex hull
		/// </summary>
		public List<Point> Boundary { get; set; } = new List<Point>();
		public List<List<Point>> InnerBoundaries { get; set; } = new List<List<Point>>();
		public List<Point> Vertices { get; set; } = new List<Point>();

		/// <summary>
		/// Each point refers to the Vertices - index 0 is first in vertice, index 1 is second in Vertices euler.
		/// String shall be OpenGL/Java3D compatible, i.e. counter-clockwise
		/// </summary>
		public List<int> Indexes { get; set; } = new List<int>();

		public void Encode(BinaryStream stream)
		{
			//boundary
			stream.Write(this.Boundary.Count);
			foreach (Point p in this.Boundary)
			{
				p.Encode(stream);
			}

			//inner boundary
			stream.Write(this.InnerBoundaries.Count);
			foreach (List<Point> l in this.InnerBoundaries)
			{
				// An empty inner boundary is still written, as a zero count.
				stream.Write(l.Count);
				foreach (Point p in l)
				{
					p.Encode(stream);
				}
			}

			//points
			stream.Write(this.Vertices.Count);
			foreach (Point p in this.Vertices)
			{
				p.Encode(stream);
			}
			//ids
			stream.Write(this.Indexes.Count);
			foreach (int p in this.Indexes)
			{
				stream.Write(p);
			}
		}

		public void Decode(BinaryStream stream)
		{

			this.Boundary = new List<Point>();
			this.InnerBoundaries = new List<List<Point>>();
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

			//inner boundary
			stream.Read(out s);
			for (int i = 0; i < s; i++)
			{
				int count;
				stream.Read(out count);
				// Empty inner boundaries are dropped on read. Writing 3 boundaries where one is
				// empty reads back as 2.
				if (count > 0)
				{
					List<Point> innerBoundary = new List<Point>();
					for (int j = 0; j < count; j++)
					{
						Point p = new Point();
						p.Decode(stream);
						innerBoundary.Add(p);
					}
					this.InnerBoundaries.Add(innerBoundary);
				}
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
