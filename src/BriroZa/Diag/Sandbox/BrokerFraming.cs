using System;
using System.IO;
using System.Text;

namespace Diag.Sandbox
{
    /// <summary>
    /// One message on the broker pipe: a four-byte little-endian length followed by that many
    /// bytes of UTF-8 JSON.
    /// </summary>
    internal static class BrokerFraming
    {
        /// <summary>Larger frames are refused, so a peer cannot make the reader allocate without limit.</summary>
        internal const int MaxMessageBytes = 1024 * 1024;

        /// <summary>Returns null when the stream ends before a frame starts.</summary>
        internal static string ReadMessage(Stream stream)
        {
            var header = new byte[4];
            if (!ReadExactly(stream, header, true))
            {
                return null;
            }
            int length = BitConverter.ToInt32(BitConverter.IsLittleEndian ? header : Reverse(header), 0);
            if (length < 0 || length > MaxMessageBytes)
            {
                throw new InvalidDataException(string.Format("Broker message length {0} is out of range.", length));
            }
            var body = new byte[length];
            ReadExactly(stream, body, false);
            return Encoding.UTF8.GetString(body);
        }

        internal static void WriteMessage(Stream stream, string json)
        {
            byte[] body = Encoding.UTF8.GetBytes(json ?? string.Empty);
            if (body.Length > MaxMessageBytes)
            {
                throw new InvalidDataException(string.Format("Broker message of {0} bytes is too large.", body.Length));
            }
            byte[] header = BitConverter.GetBytes(body.Length);
            if (!BitConverter.IsLittleEndian)
            {
                header = Reverse(header);
            }
            var frame = new byte[header.Length + body.Length];
            Buffer.BlockCopy(header, 0, frame, 0, header.Length);
            Buffer.BlockCopy(body, 0, frame, header.Length, body.Length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>False only when the stream ends before the first byte and that is allowed.</summary>
        private static bool ReadExactly(Stream stream, byte[] buffer, bool endAllowedAtStart)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int read = stream.Read(buffer, done, buffer.Length - done);
                if (read == 0)
                {
                    if (done == 0 && endAllowedAtStart)
                    {
                        return false;
                    }
                    throw new EndOfStreamException("The broker pipe closed in the middle of a message.");
                }
                done += read;
            }
            return true;
        }

        private static byte[] Reverse(byte[] bytes)
        {
            var copy = (byte[])bytes.Clone();
            Array.Reverse(copy);
            return copy;
        }
    }
}
