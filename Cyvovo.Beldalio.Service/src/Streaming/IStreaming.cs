/*
 * Lets a type write itself to, and read itself from, a BinaryStream.
 */
namespace Cyvovo.Beldalio.Service.Streaming
{
  public interface IStreaming
  {
    void Encode(BinaryStream stream);
    void Decode(BinaryStream stream);
  }
}
