using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// The inner or outer section of a parametric extrusion solid. No caller sets or reads a field, so its stream form is empty.
    /// </summary>
    public class ExtrusionInfo : IStreaming
    {
        public void Encode(BinaryStream stream)
        {
        }

        public void Decode(BinaryStream stream)
        {
        }
    }
}
