using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// One entry of the alignment list. No caller sets or reads a field, so its stream form is empty.
    /// </summary>
    public class AlignmentInfo : IStreaming
    {
        public void Encode(BinaryStream stream)
        {
        }

        public void Decode(BinaryStream stream)
        {
        }
    }
}
