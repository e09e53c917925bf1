using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// The inner or outer section of a parametric extrusion solid: 44 bytes on the wire
    /// (DataSize.SizeOf). No caller sets or reads a field, so they are carried as they are.
    /// </summary>
    public class ExtrusionInfo : IStreaming
    {
        private readonly byte[] m_data = new byte[44];

        public void Encode(BinaryStream stream)
        {
            stream.Write(m_data, 0, m_data.Length);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(m_data, 0, m_data.Length);
        }
    }
}
