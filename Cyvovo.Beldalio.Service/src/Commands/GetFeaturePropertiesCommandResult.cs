/*
 * Holds per-feature attribute lists keyed by feature id string, streamed as a count-prefixed map
 * followed by the error code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Class containing result of a GetFeatureProperties command.
    /// </summary>
    public class GetFeaturePropertiesCommandResult : ICommandResult
    {
        /// <summary>
        /// This body runs after the field initializer, so a new instance reports error code 0 and
        /// an empty map.
        /// </summary>
        public GetFeaturePropertiesCommandResult()
        {
            FeatureIdAttributes = new Dictionary<string, List<KeyValuePair<string, string>>>();
            m_ErrorCode = 0;
        }

        #region Class-specific public members

        /// <summary>
        /// Contains the error code if the command could not be executed.
        /// </summary>
        public int ErrorCode { get { return m_ErrorCode; } set { m_ErrorCode = value; } }

        /// <summary>
        /// Layout: entry count, then for each entry the id, its attribute count, and each key and
        /// value string, with the error code written last. For one feature with two attributes that
        /// is 1, id, 2, k1, v1, k2, v2, error code.
        /// </summary>
        public void Encode(BinaryStream stream)
        {
            stream.Write(FeatureIdAttributes.Count);
            foreach(KeyValuePair<string,List<KeyValuePair<string,string>>> kp in FeatureIdAttributes)
            {
                stream.Write(kp.Key);
                stream.Write(kp.Value.Count);
                foreach (KeyValuePair<string, string> kv in kp.Value)
                {
                    stream.Write(kv.Key);
                    stream.Write(kv.Value);
                }
            }
            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int count;
            stream.Read(out count);
            // The map is cleared first, so a decoded result holds only the entries from this
            // stream.
            this.FeatureIdAttributes.Clear();
            for (int i = 0; i < count; ++i)
            {
                List<KeyValuePair<string, string>> attr = new List<KeyValuePair<string, string>>();
                string objId;
                stream.Read(out objId);
                int numOfAttributes;
                stream.Read(out numOfAttributes);
                for (int j = 0; j < numOfAttributes; ++j)
                {
                    string key;
                    stream.Read(out key);
                    string value;
                    stream.Read(out value);
                    attr.Add(new KeyValuePair<string,string>(key,value));
                }
                // Dictionary.Add throws ArgumentException if the stream repeats a feature id.
                // Within one feature, repeated attribute keys are kept in order because they go
                // into a list.
                this.FeatureIdAttributes.Add(objId, attr);

            }
            stream.Read(out m_ErrorCode);
        }

        public Dictionary<string, List<KeyValuePair<string, string>>> FeatureIdAttributes { get; set; }


        #endregion // Class-specific public members
        #region Private variables

        private int m_ErrorCode = -1;

        #endregion // Private variables

    }
}
