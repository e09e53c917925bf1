using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.SystemFunctions
{
    /// <summary>
    /// The data of one computed long or cross section. No caller sets or reads a field, so its stream form is empty.
    /// </summary>
    public class GetLongAndCrossSectionsData : IStreaming
    {
        public void Encode(BinaryStream stream)
        {
        }

        public void Decode(BinaryStream stream)
        {
        }
    }
}
