using System;
using System.IO;
using System.Text;

namespace Diag.Sandbox
{
    /// <summary>
    /// One message on the broker pipe: a 4-byte little-endian length, then that many bytes of UTF-8
    /// JSON. Messages larger than MaxMessageBytes are refused.
    /// </summary>
    public static class BrokerFraming
    {
        public const int MaxMessageBytes = 1024 * 1024;

        public static void WriteMessage(Stream stream, string message)
        {
            var body = Encoding.UTF8.GetBytes(message ?? string.Empty);
            if (body.Length > MaxMessageBytes)
                throw new InvalidDataException($"Broker message of {body.Length} bytes is too large.");

            var header = BitConverter.GetBytes(body.Length);
            if (!BitConverter.IsLittleEndian)
                Array.Reverse(header);

            stream.Write(header, 0, header.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        /// <summary>
        /// Null when the stream ends before a message starts; a message cut short or too large
        /// throws InvalidDataException.
        /// </summary>
        public static string ReadMessage(Stream stream)
        {
            var header = new byte[4];
            var read = ReadFully(stream, header);
            if (read == 0)
                return null;
            if (read < header.Length)
                throw new InvalidDataException("Broker message header cut short.");

            if (!BitConverter.IsLittleEndian)
                Array.Reverse(header);
            var length = BitConverter.ToInt32(header, 0);
            if (length < 0 || length > MaxMessageBytes)
                throw new InvalidDataException($"Broker message length {length} is out of range.");

            var body = new byte[length];
            if (ReadFully(stream, body) < length)
                throw new InvalidDataException("Broker message cut short.");

            return Encoding.UTF8.GetString(body);
        }

        private static int ReadFully(Stream stream, byte[] buffer)
        {
            var total = 0;
            while (total < buffer.Length)
            {
                var n = stream.Read(buffer, total, buffer.Length - total);
                if (n == 0)
                    break;
                total += n;
            }

            return total;
        }
    }
}
