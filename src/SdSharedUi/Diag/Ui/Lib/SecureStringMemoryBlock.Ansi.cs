// Missing half of the partial SecureStringMemoryBlock: the one-byte (ANSI) branch of ConvertToUTF8JSON.
using System;
using System.Runtime.InteropServices;

namespace Diag.Ui.Lib
{
    public partial class SecureStringMemoryBlock
    {
        /// <summary>
        /// Same output as the Unicode branch, read one byte per character: control characters
        /// become \u00XX, quote and backslash are escaped, the rest is written as UTF-8 (bytes
        /// from 0x80 up are taken as the Latin-1 character of that value). Stops at the first zero
        /// byte, which is copied.
        /// </summary>
        private SecureStringMemoryBlock ConvertANSIToUTF8JSON()
        {
            var ptr = Marshal.AllocHGlobal(Length * 6);
            int idx = 0;
            try
            {
                ushort c = 0;
                for (int i = 0; i < Length; i++)
                {
                    c = Marshal.ReadByte(PtrAt(i));
                    if (c == 0)
                    {
                        Marshal.WriteByte(ptr, idx, 0);
                        idx++;
                        break;
                    }
                    else if (c < 32)
                    {
                        Marshal.WriteByte(ptr, idx, (byte)'\\');
                        Marshal.WriteByte(ptr, idx + 1, (byte)'u');
                        Marshal.WriteByte(ptr, idx + 2, (byte)'0');
                        Marshal.WriteByte(ptr, idx + 3, (byte)'0');
                        Marshal.WriteByte(ptr, idx + 4, ToHexChar(c >> 4));
                        Marshal.WriteByte(ptr, idx + 5, ToHexChar(c));
                        idx += 6;
                    }
                    else if (c == '\"' || c == '\\')
                    {
                        Marshal.WriteByte(ptr, idx, (byte)'\\');
                        Marshal.WriteByte(ptr, idx + 1, (byte)c);
                        idx += 2;
                    }
                    else
                    {
                        idx += WriteUtf8(ptr, idx, c);
                    }
                    c = 0;
                }
                return new SecureStringMemoryBlock(ptr, idx);
            }
            catch
            {
                ZeroFreeHGlobal(ptr, Length * 6);
                throw;
            }
        }
    }
}
