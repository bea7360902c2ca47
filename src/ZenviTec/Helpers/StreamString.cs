using System;
using System.IO;
using System.Text;

namespace ZenviTec.Helpers
{
    /// <summary>
    /// Reads and writes strings on a pipe stream. Each string is framed as a 4-byte little-endian
    /// length followed by that many bytes of UTF-8; the print driver uses the same framing.
    /// </summary>
    public class StreamString
    {
        private readonly Stream ioStream;

        public StreamString(Stream ioStream)
        {
            this.ioStream = ioStream;
        }

        public string ReadString()
        {
            byte[] length = ReadExactly(4);
            return Encoding.UTF8.GetString(ReadExactly(BitConverter.ToInt32(length, 0)));
        }

        public int WriteString(string outString)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(outString);
            ioStream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            ioStream.Write(bytes, 0, bytes.Length);
            ioStream.Flush();
            return bytes.Length + 4;
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                if ((n = ioStream.Read(buffer, read, count - read)) == 0)
                    throw new EndOfStreamException();
            }
            return buffer;
        }
    }
}
