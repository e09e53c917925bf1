using System;
using System.IO;
using System.Net.Sockets;

namespace Cyvovo.Beldalio.Service.Streaming
{
    /// <summary>
    /// Framing: each chunk is a four-byte length followed by that many bytes. A length of 0 marks
    /// the end of the stream.
    /// </summary>
    public class StreamHelper
    {
        /// <summary>
        /// Send BinaryStream either if only byte array has been set from stream
        /// </summary>
        /// <returns>False if something fails or returns cancel</returns>
        public static bool SendStream(Socket socket, BinaryStream stream, bool writeEndOfStream)
        {
            // Any exception becomes false, so callers cannot tell a timeout from a closed socket.
            try
            {
                //send the size of the stream to be send
                int totalDataSize = stream.TotalSize;

                // there are no timeout for sending
                socket.SendTimeout = -1;
                // The prefix is four bytes in machine byte order. A partial send of the prefix
                // counts as failure and is not retried.
                if (sizeof(uint) != socket.Send(BitConverter.GetBytes(totalDataSize)))
                { return false; } //could not send 

                int total = 0; // how many bytes is already sent
                // Data may be longer than the written bytes, so only totalDataSize bytes are sent.
                byte[] data = stream.Data;

                //send all remaining data
                while (total < totalDataSize)
                {
                    socket.SendTimeout = -1;
                    // Send may take fewer bytes than asked, so the loop resumes at offset total.
                    int sent = socket.Send(data, total, totalDataSize - total, SocketFlags.None);
                    if (sent > 0) total += sent;
                    else { return false; } //not sent the whole buffer

                }
                // to tell the recipient that the data has been send, one can send an a 0 size at the end 
                if (writeEndOfStream)
                {
                    socket.SendTimeout = -1;
                    // This zero-length frame is what makes ReadCompleteStream stop.
                    if (sizeof(uint) != socket.Send(BitConverter.GetBytes(0))) //this do not have to be in a loop
                    { return false; } //could not send  
                }
                return true;
            }
            catch (Exception)
            { return false; }

        }

        /// <summary>
        /// Returns 1 when a chunk was read, 0 on the end marker, and -1 on error or a closed
        /// socket. The chunk is written at the stream's current position.
        /// </summary>
        public static int ReadStream(Socket socket, BinaryStream stream)
        {
            try
            {
                byte[] intData = new byte[sizeof(int)]; // create a temparay buffer for reading the x bytes
                // guarante that it has been transmitted
                socket.ReceiveTimeout = -1; // forever until the socket is killed
                int sizeMsg = 0;
                // The four prefix bytes can arrive split across several receives.
                while (sizeof(int) != sizeMsg)
                {
                    // the size may arrive in more than one piece
                    int recBytes = socket.Receive(intData, sizeMsg, sizeof(int) - sizeMsg, SocketFlags.None);
                    // Receive returning 0 means the peer closed the connection.
                    if (recBytes <= 0) return -1; // not good
                    sizeMsg += recBytes;
                }
                // store how many bytes is about to transmitt
                int totalRead = BitConverter.ToInt32(intData, 0);
                if (totalRead == 0)
                {
                    // this is the end of a stream
                    return 0;
                }

                int total = stream.CurrentPosition; // where to start reading
                // Rejects negative sizes and sizes where position plus size would overflow an int.
                // Example: position 10 and size int.MaxValue - 5 is rejected.
                if (totalRead < 0 || totalRead > int.MaxValue - total)
                {
                    // the announced size can not be held in the buffer
                    return -1;
                }
                // The first CurrentPosition bytes are left unused so that receive offsets match
                // stream offsets. Example: position 8 and chunk 20 give a 28-byte array, filled at
                // 8 to 27, then 20 bytes written from index 8.
                var data = new byte[stream.CurrentPosition + totalRead];
                totalRead += total;

                // decrease with the amount of bytes is already sent (if payload has been sent from pervious read)
                while (total < totalRead)
                {
                    socket.ReceiveTimeout = -1;
                    // Receive may return fewer bytes than asked, so the loop continues from total.
                    int recBytes = socket.Receive(data, total, totalRead - total, SocketFlags.None);
                    if (recBytes > 0) total += recBytes;
                    // Ok, a valid read
                    else
                    {
                        // Something is rotten. Return error
                        return -1;
                    }
                }
                // only set if all data totally has been recived; the bytes before the start are
                // already in the stream
                stream.Write(data, stream.CurrentPosition, totalRead - stream.CurrentPosition);
                // The stream position now sits just after the chunk.
                return 1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Reads chunks until the zero-length marker, then rewinds to where reading started. On
        /// failure, any partial data stays in the stream and the position is not restored.
        /// </summary>
        public static bool ReadCompleteStream(Socket socket, BinaryStream stream)
        {
            // The decode after this call starts from this position.
            int currentPosition = stream.CurrentPosition; // save the original position
            while (true)
            {
                int result = ReadStream(socket, stream);

                if (result < 0)
                {
                    //Not possible to read the binary stream properly
                    return false;
                }

                if (result == 0)
                {
                    // This is the end of the stream
                    break;
                }

                // Set the cursor to the end of the stream before reading the next byte
                stream.Seek(0, SeekOrigin.End);
            }
            // Rewinds so the caller decodes from the first received byte.
            stream.Seek(currentPosition, SeekOrigin.Begin); // set cursor to proper position
            return true; // completly read ok
        }

    }
}
