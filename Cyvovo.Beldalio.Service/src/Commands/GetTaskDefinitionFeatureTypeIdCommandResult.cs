/*
 * Holds a feature type id and an error code, written and read with the id first and the code
 * second.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTaskDefinitionFeatureTypeIdCommandResult : ICommandResult, IStreaming
    {
        public GetTaskDefinitionFeatureTypeIdCommandResult()
        {
            // Runs after the -1 initializer, so a new result reports 0.
            m_ErrorCode = 0;
        }

        public void Encode(BinaryStream stream)
        {
            // Output parameters used by the client

            stream.Write(m_featureTypeId);
            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            // Output parameters used by the client
            
            stream.Read(out m_featureTypeId);
            // Must stay after the id to match Encode.
            stream.Read(out m_ErrorCode);
        }

        #region Result


        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        public Int32 FeatureTypeId
        {
            get { return m_featureTypeId; }
            set { m_featureTypeId = value; }
        }

        #endregion

        #region Private Fields

        private int m_ErrorCode = -1;

        private Int32 m_featureTypeId = 0;

        #endregion

    }
}
