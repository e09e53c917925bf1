using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Cyvovo.Beldalio.Service.Streaming
{
    /// <summary>
    /// Class to support serialization of data for communication
    /// </summary>
    public class BinaryStream
    {
        /// <summary>
        /// One MemoryStream serves both writing and reading, so reads and writes share a single
        /// position.
        /// </summary>
        private readonly MemoryStream m_buffer = new MemoryStream();

        /// <summary>
        /// Get the raw byte array data of the encoded stream
        /// </summary>
        public byte[] Data
        {
            // GetBuffer returns the whole internal array, which can be longer than the written
            // data. Use TotalSize for the count of valid bytes.
            get { return m_buffer.GetBuffer(); }
            // Appends at the current position rather than replacing the content. A null value
            // throws.
            set { m_buffer.Write(value, 0, value.Length); }
        }

        /// <summary>
        /// Get or set the total data size of the stream.
        /// If the length is set to a value that is smaller than the current value, 
        /// the buffer are reduced to the new size
        /// </summary>
        public int TotalSize
        {
            get { return (int) m_buffer.Length; }
            // A larger value pads with zero bytes. A smaller value cuts the data, and a position
            // past the new end moves back to it.
            set { m_buffer.SetLength(value); }
        }

        /// <summary>
        /// Get the current position in the stream
        /// </summary>
        public int CurrentPosition
        {
            get { return (int) m_buffer.Position; }
        }

        #region Write methods

        /// <summary>
        /// Write an array of bytes into the stream
        /// </summary>
        public BinaryStream Write(byte[] data, int offset, int len)
        {
            m_buffer.Write(data, offset, len);
            return this;
        }

        /// <summary>
        /// Read bytes from the stream into a byte array; a stream that ends before len bytes throws
        /// </summary>
        public BinaryStream Read(byte[] data, int offset, int len)
        {
            // MemoryStream returns fewer bytes only when the data runs out, so a short read means
            // the stream ended.
            if (m_buffer.Read(data, offset, len) != len)
                throw new EndOfStreamException();
            return this;
        }

        /// <summary>
        /// Set the starting point for reading and writing into the stream <br/>
        /// see opperation of MemoryStream.Position 
        /// </summary>
        public long Seek(int offset, SeekOrigin where)
        {
            // Returns the new position. The offset is an int, so one seek moves at most
            // int.MaxValue bytes.
            return m_buffer.Seek(offset, where);
        }

        /// <summary>
        /// Write an bool to the end of the buffer
        /// </summary>
        public BinaryStream Write(bool val)
        {
            // BitConverter uses the machine's byte order. Both ends must share it, because the
            // Read methods decode with BitConverter too.
            var d = BitConverter.GetBytes(val);
            return Write(d, 0, d.Length);
        }

        /// <summary>
        /// Write a character to the end of the buffer
        /// </summary>
        public BinaryStream Write(char val)
        {
            var d = BitConverter.GetBytes(val);
            return Write(d, 0, d.Length);
        }

        /// <summary>
        /// Write a byte to the end of the buffer
        /// </summary>
        public BinaryStream Write(byte val)
        {
            m_buffer.WriteByte(val);
            return this;
        }

        /// <summary>
        /// Write a short to the end of the buffer
        /// </summary>
        public BinaryStream Write(short val)
        {
            var d = BitConverter.GetBytes(val);
            return Write(d, 0, d.Length);
        }

        /// <summary>
        /// Write an unsigned short to the end of the buffer
        /// </summary>
        public BinaryStream Write(ushort val)
        {
            var d = BitConverter.GetBytes(val);
            return Write(d, 0, d.Length);
        }

        /// <summary>
        /// Write an int to the end of the buffer
        /// </summary>
        public BinaryStream Write(int val)
        {
            // Four bytes. This form is also used for every string length and list count prefix.
            var d = BitConverter.GetBytes(val);
            return Write(d, 0, d.Length);
        }

        /// <summary>
        /// Write a UInt32 to the end of the buffer
        /// </summary>
        public BinaryStream Write(uint val)
        {
            var d = BitConverter.GetBytes(val);
            return Write(d, 0, d.Length);
        }

        /// <summary>
        /// Write an Int64 (long) to the end of the buffer
        /// </summary>
        public BinaryStream Write(long val)
        {
            var d = BitConverter.GetBytes(val);
            return Write(d, 0, d.Length);
        }

        /// <summary>
        /// Write a UInt64 (ulong) to the end of the buffer
        /// </summary>
        public BinaryStream Write(ulong val)
        {
            var d = BitConverter.GetBytes(val);
            return Write(d, 0, d.Length);
        }
        /// <summary>
        /// Write a Float to the end of the buffer
        /// </summary>
        public BinaryStream Write(float val)
        {
            var d = BitConverter.GetBytes(val);
            return Write(d, 0, d.Length);
        }

        /// <summary>
        /// Write a double to the end of the buffer
        /// </summary>
        public BinaryStream Write(double val)
        {
            var d = BitConverter.GetBytes(val);
            return Write(d, 0, d.Length);
        }

        /// <summary>
        /// Write a string to the end of the buffer<br/>
        /// Note: strings are writen as Unicode
        /// </summary>
        public BinaryStream Write(string val)
        {
            //if empty string then just add 0 for total size. leave it to the client to handle the empty string as an exception
            if (string.IsNullOrEmpty(val)) return Write(0);
            //read all the bytes of the string
            var  b = Encoding.Unicode.GetBytes(val);
            // The prefix counts bytes, not characters. "abc" in UTF-16 is 6 bytes, so the prefix
            // is 6. Null and empty both become 0, and reading 0 gives an empty string, so null
            // does not survive a round trip.
            Write(b.Length);//write the total size
            return Write(b, 0, b.Length);//write the bytes of the string
        }

        /// <summary>
        /// The reader must use the same encoding, or the byte count and the text will not match.
        /// </summary>
        public BinaryStream Write(string val, Encoding encoding)
        {
            //if empty string then just add 0 for total size. leave it to the client to handle the empty string as an exception
            if (string.IsNullOrEmpty(val)) return Write(0);
            //read all the bytes of the string
            var b = encoding.GetBytes(val);
            Write(b.Length);//write the total size
            return Write(b, 0, b.Length);//write the bytes of the string
        }

        /// <summary>
        /// A null list writes count 0, the same as an empty one. Each key and value carries its own
        /// length prefix in the given encoding.
        /// </summary>
        public BinaryStream Write(List<KeyValuePair<string, string>> nameValueList, Encoding encoding)
        {
            //write 0 size if empty list
            if (nameValueList == null) Write(0);
            else
            {
                Write(nameValueList.Count); // write the count of the list 

                foreach (KeyValuePair<string, string> item in nameValueList)
                {
                    //write the name
                    Write(item.Key, encoding);
                    //write the value
                    Write(item.Value, encoding);
                }
            }
            return this;
        }

        public BinaryStream Write(List<KeyValuePair<string, string>> nameValueList)
        {
            // Unicode here matches the default used by the list Read.
            return Write(nameValueList, Encoding.Unicode);
        }

        /// <summary>
        /// Write IntPtr
        /// </summary>
        public BinaryStream Write(IntPtr ptr)
        {
            // Always 8 bytes, whatever the process pointer size.
            return Write(ptr.ToInt64());
        }

        /// <summary>
        /// Write Guid
        /// </summary>
        public BinaryStream Write(Guid guid)
        {
            // Read rebuilds the value with the Guid byte array constructor, which is the inverse
            // of ToByteArray.
            var b = guid.ToByteArray();
            return Write(b, 0, 16); // Guid always size 16 bytes
        }
        #endregion

        #region Read methods

        public BinaryStream Read(out bool val)
        {
            var g = new byte[1];
            Read(g, 0, 1);
            // Any nonzero byte reads as true.
            val = BitConverter.ToBoolean(g, 0);
            return this;
        }

        public BinaryStream Read(out char val)
        {
            var g = new byte[2];
            Read(g, 0, 2);
            val = BitConverter.ToChar(g, 0);
            return this;
        }

        public BinaryStream Read(out byte val)
        {
            var g = new byte[1];
            Read(g, 0, 1);
            val = g[0];
            return this;
        }

        public BinaryStream Read(out short val)
        {
            byte[] g = new byte[2];
            Read(g, 0, 2);
            val = BitConverter.ToInt16(g, 0);
            return this;
        }

        public BinaryStream Read(out ushort val)
        {
            byte[] g = new byte[2];
            Read(g, 0, 2);
            val = BitConverter.ToUInt16(g, 0);
            return this;
        }

        public BinaryStream Read(out int val)
        {
            byte[] g = new byte[4];
            Read(g, 0, 4);
            val = BitConverter.ToInt32(g, 0);
            return this;
        }
        public BinaryStream Read(out uint val)
        {
            byte[] g = new byte[4];
            Read(g, 0, 4);
            val = BitConverter.ToUInt32(g, 0);
            return this;
        }
        public BinaryStream Read(out long val)
        {
            byte[] g = new byte[8];
            Read(g, 0, 8);
            val = BitConverter.ToInt64(g, 0);
            return this;
        }

        public BinaryStream Read(out ulong val)
        {
            byte[] g = new byte[8];
            Read(g, 0, 8);
            val = BitConverter.ToUInt64(g, 0);
            return this;
        }

        public BinaryStream Read(out float val)
        {
            byte[] g = new byte[4];
            Read(g, 0, 4);
            val = BitConverter.ToSingle(g, 0);
            return this;
        }

        public BinaryStream Read(out double val)
        {
            byte[] g = new byte[8];
            Read(g, 0, 8);
            val = BitConverter.ToDouble(g, 0);
            return this;
        }

        public BinaryStream Read(out string val, Encoding encoding)
        {
            int size;
            Read(out size);

            // Length 0 gives an empty string, never null.
            if (size == 0) val = string.Empty;
            else
            {
                // The size is checked against the remaining bytes before allocating, so a negative
                // or oversized prefix throws instead of allocating. Example: TotalSize 100 and
                // position 96 leave 4 bytes, so a size of 10 throws.
                if (size < 0 || size > TotalSize - CurrentPosition)
                    throw new InvalidDataException("String size exceeds the remaining data in the stream");
                byte[] g = new byte[size];
                Read(g, 0, size);
                val = encoding.GetString(g);
            }
            return this;
        }

        public BinaryStream Read(out string val)
        {
            return Read(out val, Encoding.Unicode);
        }

        public BinaryStream Read(ref List<KeyValuePair<string, string>> nameValueList, Encoding encoding)
        {
            int count;
            Read(out count);

            // A count of 0 clears an existing list and leaves a null one null.
            if (count == 0)
            {
                //remove possible items in list 
                if (nameValueList != null) nameValueList.Clear();
            }
            else
            {
                // An existing list is reused, so other holders of the same reference see the new
                // content. A negative count ends here with an empty, non-null list.
                if (nameValueList != null) nameValueList.Clear();
                else nameValueList = new List<KeyValuePair<string, string>>();

                for (int i = 0; i < count; i++)
                {
                    string name, value;
                    Read(out name, encoding);
                    Read(out value, encoding);
                    nameValueList.Add(new KeyValuePair<string, string>(name, value));
                }
            }
            return this;
        }

        public BinaryStream Read(ref List<KeyValuePair<string, string>> nameValueList)
        {
            return Read(ref nameValueList, Encoding.Unicode);
        }

        /// <summary>
        /// Read IntPtr
        /// </summary>
        public BinaryStream Read(out IntPtr ptr)
        {
            long value;
            Read(out value);
            // On a 32-bit process a value outside the pointer range throws OverflowException.
            ptr = new IntPtr(value);
            return this;
        }

        /// <summary>
        /// Read Guid
        /// </summary>
        public BinaryStream Read(out Guid guid)
        {
            var b = new byte[16];
            Read(b, 0, 16); // guid always size 16
            // Needs exactly 16 bytes, which the read above guarantees.
            guid = new Guid(b);
            return this;
        }
        #endregion
    }
}
