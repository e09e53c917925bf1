using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// The parameters of a parametric sweep solid. No caller sets or reads a field, so its stream form is empty.
    /// </summary>
    public class SweepInfo : IStreaming
    {
        public void Encode(BinaryStream stream)
        {
        }

        public void Decode(BinaryStream stream)
        {
        }
    }
}
