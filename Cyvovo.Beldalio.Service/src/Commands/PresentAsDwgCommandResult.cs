/*
 * Carries only an error code, written and read as a single int.
 */
using System.Runtime.InteropServices;

using Cyvovo.Beldalio.Service.Streaming;
namespace Cyvovo.Beldalio.Service.Commands
{
    [ComVisible(false)]
    public class PresentAsDwgCommandResult : ICommandResult
    {
        public int ErrorCode
        {
            get { return m_errorCode; }
            set { m_errorCode = value; }
        }

        public void Encode(BinaryStream stream)

        {
            stream.Write(m_errorCode);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_errorCode);
        }

        /// <summary>
        /// No constructor changes it, so unlike several other results this one reports ERROR until
        /// a caller sets ErrorCode or Decode reads a value.
        /// </summary>
        private int m_errorCode = (int)ErrorCodes.ERROR;
    }
}
