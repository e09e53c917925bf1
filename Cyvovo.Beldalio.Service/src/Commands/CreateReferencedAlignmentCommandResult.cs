/*
 * Holds the reply to a referenced alignment request. It contains an error code that starts at
 * -100, a task guid sent as a string, and an object id, streamed in that order.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
  public class CreateReferencedAlignmentCommandResult : ICommandResult
  {
    public CreateReferencedAlignmentCommandResult()
    {
      ErrorCode = -100;
    }

    public void Decode(BinaryStream stream)
    {
      int intVal;
      stream.Read(out intVal);
      ErrorCode = intVal;

      string buffer;
      stream.Read(out buffer);
      // new Guid throws FormatException if the string read is not a valid guid.
      AlignmentTaskGUID = new Guid(buffer);

      string strVal;
      stream.Read(out strVal);
      // ObjectId here is a string, whereas the other results in these commands use a long.
      ObjectId = strVal;
    }

    public void Encode(BinaryStream stream)
    {
      stream.Write(ErrorCode);
      stream.Write(AlignmentTaskGUID.ToString());
      stream.Write(ObjectId);
    }

    public int ErrorCode { get; set; }
    public Guid AlignmentTaskGUID { get; set; }
    public string ObjectId { get; set; }
  }
}
