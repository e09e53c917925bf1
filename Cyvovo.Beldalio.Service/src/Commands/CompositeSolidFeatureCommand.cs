/*
 * Carries a request to build a composite solid feature from a list of solid IDs and key/value
 * attributes, together with the result object for it, and serializes both into one BinaryStream
 * message. Invoke passes this command to the invoker strategy's overload for this type. Result
 * exposes the same result object that Encode and Decode serialize after the command fields. Encode
 * and Decode must walk the same field order, so a change to one has to be mirrored in the other
 * and in whatever reads the stream.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.SystemFunctions;
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Composite Solid Feature creation command
    /// </summary>
    /// <param name="stream"></param>
    public class CompositeSolidFeatureCommand
        : BeldalioCommandBase
    {
        /// <summary>
        /// Starts with empty lists and a result whose ErrorCode is -100, so Encode can run before
        /// any field is set; Mode, ObjectId and UpdateMode default to 0 and TaskGUID to Guid.Empty.
        /// </summary>
        public CompositeSolidFeatureCommand()
        {
            Attributes = new List<KeyValuePair<string, string>>();
            SolidIDs = new List<string>();
            m_result = new CompositeSolidFeatureCommandResult();
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            // Double dispatch: because this is typed as CompositeSolidFeatureCommand, the call
            // resolves to the strategy overload for this command type.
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
                return CommandIds.COMPOSITE_SOLID_FEATURE;
            }
        }

        /// <summary>
        /// Wire order: base header, Mode, task GUID string, ObjectId, UpdateMode, counted key/value
        /// attributes, counted solid IDs, then the embedded result.
        /// </summary>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(Mode);
            // The GUID travels as its string form rather than raw bytes; Decode parses it back
            // from text.
            stream.Write(TaskGUID.ToString());
            stream.Write(ObjectId);
            stream.Write(UpdateMode);
            // Each list is prefixed by its Int32 count so Decode knows how many entries follow; an
            // empty list writes just 0. Example: two attributes give 2, key1, value1, key2,
            // value2.
            stream.Write(Attributes.Count);
            foreach (KeyValuePair<string, string> it in Attributes)
            {
                stream.Write(it.Key);
                stream.Write(it.Value);
            }
            stream.Write(SolidIDs.Count);
            foreach (string slid in SolidIDs) stream.Write(slid);
            // The result is appended after the command fields so one stream carries both; Decode
            // reads it back from the same position.
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string temp;
            Int32 tempInt;
            stream.Read(out tempInt);
            Mode = tempInt;

            stream.Read(out temp);
            // new Guid(string) throws FormatException on malformed text, which stops Decode before
            // any later field is read.
            TaskGUID = new Guid(temp);
            Int64 tempInt64;
            stream.Read(out tempInt64);
            ObjectId = tempInt64;

            stream.Read(out tempInt);
            UpdateMode = tempInt;


            // Clearing first means decoding into a reused instance replaces earlier entries
            // instead of appending to them.
            Attributes.Clear();
            stream.Read(out tempInt);
            string key;
            string value;
            for (int i = 0; i < tempInt; i++)
            {
                stream.Read(out key);
                stream.Read(out value);

                Attributes.Add(new KeyValuePair<string, string>(key, value));
            }

            SolidIDs.Clear();
            stream.Read(out tempInt);
            for (int i = 0; i < tempInt; i++)
            {
                stream.Read(out temp);
                SolidIDs.Add(temp);
            }
            // Decodes into the existing result object, so a reference obtained earlier through
            // Result sees the new values.
            m_result.Decode(stream);
        }

        /// <summary>
        /// 0 - Theoretical CompositeSolid feature creation
        /// 1 - With cross-sections
        /// </summary>
        public int Mode
        {
            get;
            set;
        }

        public Guid TaskGUID
        {
            get;
            set;
        }

        public Int64 ObjectId
        {
            get;
            set;
        }

        public List<KeyValuePair<string, string>> Attributes
        {
            get;
            set;
        }


        public List<String> SolidIDs
        {
            get;
            set;
        }

        /// <summary>
        /// Sent as an Int32 right after ObjectId and before the attributes; this class does not
        /// interpret its value.
        /// </summary>
        public Int32 UpdateMode
        {
            get;
            set;

        }
        CompositeSolidFeatureCommandResult m_result;

        
    }

    /// <summary>
    /// Holds the outcome: an error code, the created object's ObjectId, TypeId and Version as Int64
    /// values, and the returned attributes and solid IDs, serialized in that order.
    /// </summary>
    public class CompositeSolidFeatureCommandResult
        : ICommandResult
    {

        public CompositeSolidFeatureCommandResult()
        {
            ErrorCode = -100; // we are error propagating any errors other than CommandResult.ERROR_NONE
            Attributes = new List<KeyValuePair<string, string>>();
            SolidIDs = new List<string>();
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(ObjectId);
            stream.Write(TypeId);
            stream.Write(Version);
            stream.Write(Attributes.Count);
            foreach (var it in Attributes)
            {
                stream.Write(it.Key);
                stream.Write(it.Value);
            }
            stream.Write(SolidIDs.Count);
            foreach (var slid in SolidIDs) stream.Write(slid);
        }

        /// <summary>
        /// Must read exactly what Encode writes: the Int32 error code, three Int64 values, then the
        /// two counted lists; reading one field out of order shifts every later read.
        /// </summary>
        public void Decode(BinaryStream stream)
        {
            int tempInt;
            stream.Read(out tempInt);
            ErrorCode = tempInt;

            Int64 tempInt64;
            stream.Read(out tempInt64);
            ObjectId = tempInt64;
            stream.Read(out tempInt64);
            TypeId = tempInt64;
            

            stream.Read(out tempInt64);
            Version = tempInt64;

            Attributes.Clear();
            stream.Read(out tempInt);
            string key;
            string value;
            for (int i = 0; i < tempInt; i++)
            {
                stream.Read(out key);
                stream.Read(out value);

                Attributes.Add(new KeyValuePair<string, string>(key, value));
            }

            SolidIDs.Clear();
            stream.Read(out tempInt);
            for (int i = 0; i < tempInt; i++)
            {
                stream.Read(out value);
                SolidIDs.Add(value);
            }
        }

        public int ErrorCode
        {
            get;
            set;
        }

        public Int64 ObjectId
        {
            get;
            set;
        }

        public Int64 TypeId
        {
            get;
            set;
        }

        public Int64 Version
        {
            get;
            set;
        }


        public List<KeyValuePair<string, string>> Attributes
        {
            get;
            set;
        }

        public List<String> SolidIDs
        {
            get;
            set;
        }


    }


}
