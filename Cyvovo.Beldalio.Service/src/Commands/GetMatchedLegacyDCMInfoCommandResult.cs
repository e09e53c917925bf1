/*
 * Output of the matched lookup: a validity flag, a feature type id, an attribute type id, a task
 * id, a second validity flag and an error code. Encode and Decode use one fixed order with the
 * error code last. Any new field must go in the same position in both methods.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetMatchedLegacyDCMInfoCommandResult : ICommandResult, IStreaming
    {
        public GetMatchedLegacyDCMInfoCommandResult()
        {
            // Field initializers run before this body, so the -1 below is replaced and a new
            // result reports 0.
            m_ErrorCode = 0;
        }

        public void Encode(BinaryStream stream)
        {
            //output data from method getMatchedLegacyDCMInfo (PartnerServiceSurface)            
            stream.Write(m_featureTypeValid);
            // The first flag comes before the three ids and the task flag comes after them, an
            // order that differs from the property list; Decode must match it.
            stream.Write(m_featureTypeID);
            stream.Write(m_attributeTypeID);
            stream.Write(m_taskID);
            stream.Write(m_taskValid);

            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            //output data from method getMatchedLegacyDCMInfo (PartnerServiceSurface)            
            stream.Read(out m_featureTypeValid);
            stream.Read(out m_featureTypeID);
            stream.Read(out m_attributeTypeID);
            stream.Read(out m_taskID);
            stream.Read(out m_taskValid);

            stream.Read(out m_ErrorCode);
        }

        #region Result
        //output data from method getMatchedLegacyDCMInfo (PartnerServiceSurface)        
        public long FeatureTypeID
        {
            get { return m_featureTypeID; }
            set { m_featureTypeID = value; }
        }

        public long AttributeTypeID
        {
            get { return m_attributeTypeID; }
            set { m_attributeTypeID = value; }
        }

        public long TaskID
        {
            get { return m_taskID; }
            set { m_taskID = value; }
        }

        public bool FeatureTypeValid
        {
            get { return m_featureTypeValid; }
            set { m_featureTypeValid = value; }
        }

        public bool TaskValid
        {
            get { return m_taskValid; }
            set { m_taskValid = value; }
        }        

        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }
        #endregion

        #region Private Fields

        private long m_featureTypeID = 0;
        private long m_attributeTypeID = 0;
        private long m_taskID = 0;
        private bool m_featureTypeValid = false;
        private bool m_taskValid = false;        

        /// <summary>
        /// Never seen as -1 after construction, since the constructor sets 0 immediately.
        /// </summary>
        private int m_ErrorCode = -1;
        #endregion
    }
}
