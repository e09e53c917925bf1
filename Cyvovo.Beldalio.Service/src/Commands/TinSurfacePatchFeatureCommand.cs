/*
 * Serializes a command through one BinaryStream, followed by its result. The command carries a
 * mode, two GUIDs, an object id, string key/value attributes, an outer point ring, inner point
 * rings, a vertex list, an int index list and an update mode. The constructor creates every list
 * and the result, so Encode can read counts straight away as long as no caller assigns null
 * through a setter. Encode and Decode walk the fields in the same order, and each collection is
 * written as a count followed by its items. Invoke passes the command to the invoker strategy.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using System.Collections.Generic;

    using Cyvovo.Beldalio.Service.Streaming;

    public class TinSurfacePatchFeatureCommand : BeldalioCommandBase
    {
        private TinSurfacePatchFeatureCommandResult m_result;

        public TinSurfacePatchFeatureCommand()
        {
            Attributes = new List<KeyValuePair<string,string>>();
            Boundary = new List<Point>();
            InnerBoundaries = new List<List<Point>>();
            Vertexes = new List<Point>();
            Index = new List<int>();
            
            m_result = new TinSurfacePatchFeatureCommandResult();
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }

        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.TIN_SURFACE_PATCH_FEATURE;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(Mode);
            stream.Write(TaskGUID.ToString());
            stream.Write(DBGUID.ToString());
            stream.Write(ObjectId);
            // Example: the attributes ("a","1") and ("b","2") are written as 2, "a", "1", "b",
            // "2".
            stream.Write(Attributes.Count);
            foreach (KeyValuePair<string, string> r in Attributes)
            {
                stream.Write(r.Key);
                stream.Write(r.Value);
            }
            stream.Write(Boundary.Count);
            foreach (Point p in Boundary)
                p.Encode(stream);

        	// Rings are written as the ring count, then for each ring its own point count and its
        	// points. For example, two rings of 4 and 5 points give 2, 4, four points, 5, five
        	// points.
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
            
            // UpdateMode comes after the geometry and before the result, and Decode reads it at
            // the same place.
            stream.Write(UpdateMode);
            
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            
            string strGUID;
            int iCount;
            stream.Read(out iCount);
            // iCount serves here only as a temporary for the int mode, before it is reused for the
            // counts below.
            Mode = iCount;
            stream.Read(out strGUID);
            // Blank or whitespace-only GUID text is skipped, leaving the property at its previous
            // value, which is Guid.Empty on a new command. Any other text that is not a valid GUID
            // still makes the constructor throw.
            if (!string.IsNullOrWhiteSpace(strGUID))
                TaskGUID = new System.Guid(strGUID);
            
            stream.Read(out strGUID);
            if (!string.IsNullOrWhiteSpace(strGUID))
                DBGUID = new System.Guid(strGUID);

        	long objId;
        	stream.Read(out objId);
        	ObjectId = objId;

            // Each list is cleared before it is filled, so decoding into a reused command replaces
            // its entries rather than appending to them.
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
            // Each inner ring gets a fresh list, so rings never share point storage.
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
            
            stream.Read(out iCount);
            UpdateMode = iCount;
            
            // The result is decoded into the existing m_result, which is what Result returns.
            m_result.Decode(stream);
        }
        
        #region TinSurfacePatchFeatureCommand properties

        public int Mode { get; set; }
        public System.Guid TaskGUID { get; set; }
        public System.Guid DBGUID { get; set; }
        public long ObjectId { get; set; }

        public List<KeyValuePair<string, string>> Attributes { get; set; }

        public List<Point> Boundary { get; set; }

        public List<List<Point>> InnerBoundaries { get; set; }
        
        public List<Point> Vertexes { get; set; }

        public List<int> Index { get; set; }
        
        public int UpdateMode { get; set; }

        #endregion
    }
}
