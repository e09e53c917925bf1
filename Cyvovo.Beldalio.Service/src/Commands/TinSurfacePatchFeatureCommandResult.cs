/*
 * Holds the reply to the surface patch command: an error code, three long identifiers, and the
 * same attribute, boundary, ring, vertex and index collections that the command carries, but not
 * its mode, GUIDs or update mode. Encode writes the four scalar fields first, then each collection
 * as a count followed by its items. Decode reads them back in that order into the lists the
 * constructor created. Changing the order or type of any field on one side misaligns every later
 * read on the other side.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
	using System.Collections.Generic;

	using Cyvovo.Beldalio.Service.Streaming;

	public class TinSurfacePatchFeatureCommandResult : Cyvovo.Beldalio.Service.Streaming.IStreaming, ICommandResult
	{
		public TinSurfacePatchFeatureCommandResult()
		{
			// A new result carries COMMAND_RESULT_DEFAULT_VALUE until it is set or decoded.
			ErrorCode = (int)ErrorCodes.COMMAND_RESULT_DEFAULT_VALUE;
			Attributes = new List<KeyValuePair<string,string>>();
			Boundary = new List<Point>();
			InnerBoundaries = new List<List<Point>>();
			Vertexes = new List<Point>();
			Index = new List<int>();
		}

		public void Encode(BinaryStream stream)
		{
			stream.Write(ErrorCode);
			// ObjectId, TypeId and Version are longs, and Decode reads them into long locals so
			// that the same Read overload matches each Write.
			stream.Write(ObjectId);
			stream.Write(TypeId);
			stream.Write(Version);

			stream.Write(Attributes.Count);
			foreach (KeyValuePair<string, string> r in Attributes)
			{
				stream.Write(r.Key);
				stream.Write(r.Value);
			}
			
			stream.Write(Boundary.Count);
			foreach (Point p in Boundary)
				p.Encode(stream);

			// Uses the same nested layout as the command: the ring count, then each ring's point
			// count and its points.
			stream.Write(InnerBoundaries.Count);
			foreach (List<Point> boundary in InnerBoundaries)
			{
				stream.Write(boundary.Count);
				foreach (Point p in boundary)
					p.Encode(stream);
			}

			stream.Write(Vertexes.Count);
			foreach (Point p in Vertexes)
				p.Encode(stream);
			
			stream.Write(Index.Count);
			foreach (int i in Index)
				stream.Write(i);
		}
		
		public void Decode(BinaryStream stream)
		{
			int iCount;
			stream.Read(out iCount);
			ErrorCode = iCount;

			long objId;
			stream.Read(out objId);
			ObjectId = objId;
			long typeId;
			stream.Read(out typeId);
			TypeId = typeId;
			long version;
			stream.Read(out version);
			Version = version;

			// Each list is cleared first, so a reused result holds only the decoded entries.
			Attributes.Clear();
			stream.Read(out iCount);
			for (int i = 0; i < iCount; i++)
			{
				string key;
				stream.Read(out key);
				string value;
				stream.Read(out value);
				Attributes.Add(new KeyValuePair<string, string>(key, value));
			}

			Boundary.Clear();
			stream.Read(out iCount);
			for (int i = 0; i < iCount; i++)
			{
				Point p = new Point();
				p.Decode(stream);
				Boundary.Add(p);
			}

			InnerBoundaries.Clear();
			stream.Read(out iCount);
			for (int i = 0; i < iCount; i++)
			{
				int boundaryCount;
				stream.Read(out boundaryCount);
				List<Point> innerBoundary = new List<Point>();
				for (int j = 0; j < boundaryCount; j++)
				{
					Point p = new Point();
					p.Decode(stream);
					innerBoundary.Add(p);
				}
				InnerBoundaries.Add(innerBoundary);
			}

			Vertexes.Clear();
			stream.Read(out iCount);
			for (int i = 0; i < iCount; i++)
			{
				Point p = new Point();
				p.Decode(stream);
				Vertexes.Add(p);
			}
			
			Index.Clear();
			stream.Read(out iCount);
			for (int i = 0; i < iCount; i++)
			{
				int indexValue;
				stream.Read(out indexValue);
				Index.Add(indexValue);
			}
		}

		#region ICommandResult properties

		public int ErrorCode { get; set; }

		#endregion
		
		public long ObjectId { get; set; }
		public long TypeId { get; set; }
		public long Version { get; set; }

		public List<KeyValuePair<string, string>> Attributes { get; set; }

		public List<Point> Boundary { get; set; }

		public List<List<Point>> InnerBoundaries { get; set; }

		public List<Point> Vertexes { get; set; }

		public List<int> Index { get; set; }
	}
}
