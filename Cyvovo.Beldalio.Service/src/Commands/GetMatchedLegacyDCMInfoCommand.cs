/*
 * A request that carries a feature code, a group number, a geometry type and two request flags,
 * with its result embedded in the same stream. Invoke hands the command to the strategy. Encode
 * writes the base fields, then the five inputs, then the result. Decode reads them in the
 * identical order into the existing fields and the existing result object.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetMatchedLegacyDCMInfoCommand : BeldalioCommandBase
    {
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            // Passing this with its concrete type lets the strategy handle the command according
            // to that type.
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
            get { return CommandIds.GET_MATCHEDLEGACYDCMINFO; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            // The wire order is feature code, group number, geometry type, which differs from the
            // property order below; Decode reads in this same order.
            stream.Write(m_featureCode);
            stream.Write(m_groupNumber);
            stream.Write(m_geometryType);
            stream.Write(m_requestMatchedFeatureCode);
            stream.Write(m_requestMatchedGroupNumber);

            // The result follows the inputs, so one stream holds both, and Decode fills m_result
            // in place.
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            stream.Read(out m_featureCode);
            stream.Read(out m_groupNumber);
            stream.Read(out m_geometryType);
            stream.Read(out m_requestMatchedFeatureCode);
            stream.Read(out m_requestMatchedGroupNumber);

            m_result.Decode(stream);            
        }

        #region Input
        //input parameter of method getMatchedLegacyDCMInfo (PartnerServiceSurface)               
        public long FeatureCode
        {
            get { return m_featureCode; }
            set { m_featureCode = value; }
        }

        public long GeometryType
        {
            get { return m_geometryType; }
            set { m_geometryType = value; }
        }
        
        public long GroupNumber
        {
            get { return m_groupNumber; }
            set { m_groupNumber = value; }
        }
        
        public bool RequestMatchedFeatureCode
        {
            get { return m_requestMatchedFeatureCode; }
            set { m_requestMatchedFeatureCode = value; }
        }

        public bool RequestMatchedGroupNumber
        {
            get { return m_requestMatchedGroupNumber; }
            set { m_requestMatchedGroupNumber = value; }
        }        
        #endregion

        #region Private Fields
        
        private long m_featureCode = 0;
        private long m_groupNumber = 0;
        private long m_geometryType = 0;
        private bool m_requestMatchedFeatureCode = false;
        private bool m_requestMatchedGroupNumber = false;
        /// <summary>
        /// Created once per command; Result returns this same instance every time.
        /// </summary>
        private GetMatchedLegacyDCMInfoCommandResult m_result = new GetMatchedLegacyDCMInfoCommandResult();
        #endregion
    }
}
