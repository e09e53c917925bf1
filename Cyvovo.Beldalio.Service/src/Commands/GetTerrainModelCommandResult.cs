/*
 * Returns a terrain model path and an error code, written and read as the path string followed by
 * the error code.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;


namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTerrainModelCommandResult : ICommandResult
    {
        public GetTerrainModelCommandResult()
        {
            // The field initializer says ERROR; this constructor makes every new result OK.
            m_ErrorCode = (int)ErrorCodes.OK;
        }

        int m_ErrorCode = (int)ErrorCodes.ERROR;
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(m_TerrainModelPath);
            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_TerrainModelPath);
            stream.Read(out m_ErrorCode);
        }

        #region "Properties"

        /// <summary>
        /// Starts as an empty string, so an encode before a path is set still writes a string
        /// field.
        /// </summary>
        string m_TerrainModelPath = "";
        public string TerrainModelPath
        {
            get { return m_TerrainModelPath; }
            set { m_TerrainModelPath = value; }
        }

        #endregion
    }
}
