/*
 * Defines a command that sends a feature to a temporary store. It carries a database GUID, object
 * and type ids, string attribute pairs and an insertion point. Its result holds an error code,
 * object id, type id, version and attribute pairs. The layout matches the generic feature command
 * without the mode, task GUID and update mode fields. The command writes its result after its own
 * fields, and Decode reads everything back in the same order. The constructors create the
 * attribute lists and the point so that Count, Clear and Decode can run without null checks.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GenericFeatureToTempQuadriCommand : BeldalioCommandBase
    {
        /// <summary>
        /// Creating the collections and point here is what lets Encode call Attributes.Count and
        /// InsertionPoint.Encode on a fresh command.
        /// </summary>
        public GenericFeatureToTempQuadriCommand(): base()
        {
            Attributes = new List<KeyValuePair<string, string>>();
            InsertionPoint = new Point();
            m_result = new GenericFeatureToTempQuadriCommandResult();
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result
        {
            get { return m_result; }
        }

        public override CommandIds CommandId
        {
            get { return CommandIds.GENERIC_FEATURE_TO_TEMP_QUADRI; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // The database GUID is the first own field, sent in string form; Decode parses it with
            // new Guid(string), which throws on a malformed string.
            stream.Write(DBGUID.ToString());
            stream.Write(ObjectId);
            stream.Write(TypeId);
            // Pairs are written as a count followed by key then value strings; Decode reads them
            // back in the same way.
            stream.Write(Attributes.Count);
            foreach (KeyValuePair<string, string> kvp in Attributes)
            {
                stream.Write(kvp.Key);
                stream.Write(kvp.Value);
            }
            InsertionPoint.Encode(stream);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string guidStr;
            stream.Read(out guidStr);
            DBGUID = new System.Guid(guidStr);
            int count;
            long id;
            stream.Read(out id);
            ObjectId = id;
            stream.Read(out id);
            TypeId = id;
            // Cleared before refilling, so decoding into a reused command drops the old pairs; a
            // zero count leaves the list empty, not null.
            Attributes.Clear();
            stream.Read(out count);
            string key, val;
            for (int i = 0; i < count; i++)
            {
                stream.Read(out key);
                stream.Read(out val);
                Attributes.Add(new KeyValuePair<string, string>(key, val));
            }
            // The point decodes into the existing instance, so InsertionPoint must not have been
            // set to null.
            InsertionPoint.Decode(stream);
            // The result follows the request fields, matching the order in Encode.
            m_result.Decode(stream);
        }

        public System.Guid DBGUID { get; set; }
        public long ObjectId { get; set; }
        public long TypeId { get; set; }
        public List<KeyValuePair<string, string>> Attributes { get; set; }
        public Point InsertionPoint { get; set; }

        private GenericFeatureToTempQuadriCommandResult m_result;
    }

    public class GenericFeatureToTempQuadriCommandResult : ICommandResult
    {

        public GenericFeatureToTempQuadriCommandResult()
        {
            // -100 until a real code is decoded or assigned.
            ErrorCode = -100;
            Attributes = new List<KeyValuePair<string, string>>();
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(ObjectId);
            stream.Write(TypeId);
            stream.Write(Version);
            // The result's pairs use the same count-then-key-value layout as the command.
            stream.Write(Attributes.Count);
            foreach (KeyValuePair<string, string> kvp in Attributes)
            {
                stream.Write(kvp.Key);
                stream.Write(kvp.Value);
            }
        }

        public void Decode(BinaryStream stream)
        {
            int count;
            stream.Read(out count);
            ErrorCode = count;
            long id;
            stream.Read(out id);
            ObjectId = id;
            stream.Read(out id);
            TypeId = id;
            stream.Read(out id);
            Version = id;
            // Cleared before refilling, so repeated decoding does not accumulate pairs.
            Attributes.Clear();
            stream.Read(out count);
            string key, val;
            for (int i = 0; i < count; i++)
            {
                stream.Read(out key);
                stream.Read(out val);
                Attributes.Add(new KeyValuePair<string, string>(key, val));
            }
        }
        public int ErrorCode { get; set; }
        public long ObjectId { get; set; }
        public long TypeId { get; set; }
        public long Version { get; set; }
        public List<KeyValuePair<string, string>> Attributes { get; set; }
    }
}
