/*
 * Owns a block of unmanaged memory and its length, and frees it on Dispose or finalization. The
 * base class handles range checks, pointer arithmetic, growth by copying and pointer replacement,
 * while subclasses supply Allocate and Free. HGlobal and COM task memory blocks allocate directly.
 * SecureStringMemoryBlock wraps the unmanaged copy of a SecureString, can join two such blocks and
 * can re-encode its text as JSON-escaped UTF-8, zeroing the buffers it allocates when it frees
 * them.
 */
using System;
using System.Runtime.InteropServices;
using Diag.Lib;

namespace Diag.Ui.Lib
{
    public abstract class UnmanagedMemoryBlock : IUnmanagedMemoryBlock
    {
        /// <summary>
        /// Length must be positive, or zero when allow_zero_length is set. A zero-length block
        /// allocates nothing and keeps a null pointer until a subclass stores one through SetPtr.
        /// </summary>
        protected UnmanagedMemoryBlock(int length, bool allow_zero_length = false)
        {
            if (length <= 0 && !(length == 0 && allow_zero_length))
                throw new ArgumentException("Argument out of range", "length");

            if (length > 0)
                memory = Allocate(length);
            Length = length;
        }

        /// <summary>
        /// The finalizer runs the same Dispose, so a block never disposed explicitly is still freed
        /// when collected. Dispose zeroes the pointer, so a second call frees nothing.
        /// </summary>
        ~UnmanagedMemoryBlock()
        {
            Dispose();
        }

        public int Length { get; private set; }
        protected virtual bool CanReallocate => true;

        /// <summary>
        /// Only grows: a request no larger than Length does nothing. Example: a 16-byte block asked
        /// for 64 gets a new 64-byte allocation holding the old 16 bytes, with the rest as Allocate
        /// returned it.
        /// </summary>
        public void Reallocate(int new_minimum_length)
        {
            if (!CanReallocate)
                throw new InvalidOperationException("Cannot reallocate this type of block");
            if (new_minimum_length <= 0)
                throw new ArgumentException("Argument out of range", "new_minimum_length");

            if (new_minimum_length > Length)
            {
                IntPtr old_memory = memory;
                memory = Allocate(new_minimum_length);
                // A zero-length block has no old memory to copy from.
                if (Length > 0)
                    RtlMoveMemory(memory, old_memory, new IntPtr(Length));
                Length = new_minimum_length;
                // The old block is freed last, because RtlMoveMemory reads from it just above.
                Free(old_memory);
            }
        }

        protected abstract IntPtr Allocate(int length);

        protected abstract void Free(IntPtr location);


        public void Dispose()
        {
            if (memory != IntPtr.Zero)
            {
                Free(memory);
                memory = IntPtr.Zero;
            }
            Length = 0;
        }

        /// <summary>
        /// An offset equal to Length is accepted and gives the address just past the end, so reads
        /// must stay below Length. After Dispose the pointer is zero, and the call throws
        /// NullReferenceException.
        /// </summary>
        public IntPtr PtrAt(int offset)
        {
            if (offset < 0 || offset > Length)
                throw new IndexOutOfRangeException();
            if (memory == IntPtr.Zero)
                throw new NullReferenceException();

            // Adds the offset as Int64, so the address stays whole in 64-bit processes.
            return new IntPtr(memory.ToInt64() + offset);
        }

        /// <summary>
        /// Lets a block be passed wherever an IntPtr is expected, as the concatenating constructor
        /// does with Marshal.ReadByte(a, i).
        /// </summary>
        public static implicit operator IntPtr(UnmanagedMemoryBlock umb)
        {
            return umb.memory;
        }

        public IntPtr Ptr { get { return memory; } }

        /// <summary>
        /// The new pointer and length are stored before the old pointer is freed. The old pointer
        /// may be zero, and each Free in this file skips zero.
        /// </summary>
        protected void SetPtr(IntPtr new_location, int new_length)
        {
            var old_location = memory;
            memory = new_location;
            Length = new_length;
            Free(old_location);
        }

        private IntPtr memory = IntPtr.Zero;

        /// <summary>
        /// Win32 copy routine used by Reallocate to move the old contents into the new block.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = false)]
        private static extern void RtlMoveMemory(IntPtr Destination, IntPtr Source, IntPtr Length);
    }


    public class HGlobalMemoryBlock : UnmanagedMemoryBlock
    {
        public HGlobalMemoryBlock(int length) : base(length, false)
        {
        }

        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        protected override IntPtr Allocate(int length)
        {
            return Marshal.AllocHGlobal(length);
        }

        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        protected override void Free(IntPtr location)
        {
            if (location != IntPtr.Zero)
                Marshal.FreeHGlobal(location);
        }
    }


    public partial class SecureStringMemoryBlock : UnmanagedMemoryBlock
    {
        /// <summary>
        /// Unicode selects two-byte characters over one-byte ANSI. IsHGlobal marks buffers this
        /// class allocated itself, which Free clears byte by byte instead of using the SecureString
        /// release calls.
        /// </summary>
        bool Unicode;
        bool IsHGlobal;

        /// <summary>
        /// Length includes the terminating zero: a 5-character string gives 12 bytes as Unicode and
        /// 6 as ANSI. The base starts empty, so no Allocate call happens before SetPtr.
        /// </summary>
        public SecureStringMemoryBlock(System.Security.SecureString str, bool unicode = true) : base(0, true)
        {
            Unicode = unicode;
            if (unicode)
                SetPtr(Marshal.SecureStringToGlobalAllocUnicode(str), str.Length * 2 + 2); // +2 to include terminating zero char
            else
                SetPtr(Marshal.SecureStringToGlobalAllocAnsi(str), str.Length + 1); // +1 to include terminating zero char
        }

        /// <summary>
        /// Joins raw bytes, each block's terminating zero included. Example: Unicode "ab" (6 bytes)
        /// plus "c" (4 bytes) gives 10 bytes, with a zero character between them. Both blocks must
        /// share one encoding.
        /// </summary>
        public SecureStringMemoryBlock(SecureStringMemoryBlock a, SecureStringMemoryBlock b) : base(0, true)
        {
            if (a == null)
                throw new ArgumentNullException("a");
            if (b == null)
                throw new ArgumentNullException("b");
            if (a.Unicode != b.Unicode)
                throw new InvalidOperationException("Cannot mix Unicode and non-Unicode blocks when concatenating secure strings");

            IsHGlobal = true;
            Unicode = a.Unicode;
            int new_length = a.Length + b.Length;
            SetPtr(Marshal.AllocHGlobal(new_length), new_length);
            // The implicit conversion yields the raw pointer that Marshal.WriteByte needs; a and b
            // are read through the same conversion.
            IntPtr self = this;
            int a_length = a.Length;
            int b_length = b.Length;
            for (int i = 0; i < a_length; i++)
                Marshal.WriteByte(self, i, Marshal.ReadByte(a, i));
            for (int i = 0; i < b_length; i++)
                Marshal.WriteByte(self, a_length + i, Marshal.ReadByte(b, i));
        }

        /// <summary>
        /// Takes ownership of an HGlobal buffer built by the JSON conversion, which is then zeroed
        /// and freed when this block is disposed.
        /// </summary>
        private SecureStringMemoryBlock(IntPtr p_hglobal, int length) : base(0, true)
        {
            IsHGlobal = true;
            SetPtr(p_hglobal, length);
        }

        /// <summary>
        /// Returns a new block and leaves this one unchanged; each block must be disposed on its
        /// own.
        /// </summary>
        internal SecureStringMemoryBlock ConvertToUTF8JSON()
        {
            if (Unicode)
                return ConvertUnicodeToUTF8JSON();
            return ConvertANSIToUTF8JSON();
        }

        private SecureStringMemoryBlock ConvertUnicodeToUTF8JSON()
        {
            var ptr = Marshal.AllocHGlobal(Length * 3);
            int idx = 0;
            try
            {
                // Length >> 1 is the number of UTF-16 units, the terminator included.
                int count = Length >> 1;
                ushort c = 0;
                for (int i = 0; i < count; i++)
                {
                    c = (ushort)Marshal.ReadInt16(PtrAt(i * 2));
                    // Writes a zero byte and stops, so the output is zero-terminated and its
                    // length counts that byte.
                    if (c == 0)
                    {
                        Marshal.WriteByte(ptr, idx, 0);
                        idx++;
                        break; // null terminator
                    }
                    else if (c < 32) // escape control chars
                    {
                        Marshal.WriteByte(ptr, idx, (byte)'\\');
                        Marshal.WriteByte(ptr, idx + 1, (byte)'u');
                        Marshal.WriteByte(ptr, idx + 2, (byte)'0');
                        Marshal.WriteByte(ptr, idx + 3, (byte)'0');
                        Marshal.WriteByte(ptr, idx + 4, ToHexChar(c >> 4));
                        Marshal.WriteByte(ptr, idx + 5, ToHexChar(c));
                        idx += 6;
                    }
                    else if (c == '\"' || c == '\\') // escape quote and backslash
                    {
                        // Quote and backslash get a backslash in front; every other character from
                        // 32 up goes through WriteUtf8 without escaping.
                        Marshal.WriteByte(ptr, idx, (byte)'\\');
                        Marshal.WriteByte(ptr, idx + 1, (byte)c);
                        idx += 2;
                    }
                    else // utf8 encoding
                    {
                        idx += WriteUtf8(ptr, idx, c);
                    }
                    c = 0;
                }
                return new SecureStringMemoryBlock(ptr, idx);
            }
            catch
            {
                // On any failure, the partly written buffer is wiped and freed before the
                // exception is rethrown.
                ZeroFreeHGlobal(ptr, Length * 3);
                throw;
            }
        }

        /// <summary>
        /// Turns the low 4 bits into an ASCII hex digit; adding 7 past '9' reaches 'A' to 'F'.
        /// Example: 10 becomes 58, then 65, which is 'A'.
        /// </summary>
        private byte ToHexChar(int value)
        {
            value &= 0xF;
            value += '0';
            if (value > '9')
                value += (7); // uppercase
            return (byte)value;
        }

        /// <summary>
        /// Characters below 0x80 take one byte; everything else goes to the recursive sequence
        /// writer, starting with a two-bit header.
        /// </summary>
        private int WriteUtf8(IntPtr p, int offs, ushort c)
        {
            // Encoding:
            // first  second  third   fourth   binary mask
            //1- 7        -       -       - 0xxxxxxx 
            //8-11     12-17       -       - 110xxxxx 10xxxxxx 
            //12-16     17-22  23-28       - 1110xxxx 10xxxxxx 10xxxxxx
            //17-21     23-27  28-33   34-39 11110xxx 10xxxxxx 10xxxxxx 10xxxxxx
            //+mask is done ONLY on first byte in a sequence (on bytes that count leading 1s)
            if (c < 0x80)
            {
                Marshal.WriteByte(p, offs, (byte)c);
                return 1;
            }
            else
                return WriteUtf8Sequence(p, offs, c, 2);
        }

        /// <summary>
        /// While c is too large for the lead byte (0xFF &gt;&gt; header bits), the call recurses
        /// with c &gt;&gt; 6 and one more header bit, then writes the low 6 bits as a continuation
        /// byte after the lead. Example: 0xE9 exceeds 0x3F, so it recurses with 0x03 and header 3,
        /// which writes the lead byte 0xC0|0x03 = 0xC3; the continuation byte is then 0x29|0x80 =
        /// 0xA9, giving 2 bytes.
        /// </summary>
        private int WriteUtf8Sequence(IntPtr p, int offs, ushort c, int msbits_header)
        {
            ushort thresh = (ushort)(0xFF >> msbits_header);
            if (c > thresh)
            {
                var bytes = WriteUtf8Sequence(p, offs, (ushort)(c >> 6), msbits_header + 1);
                Marshal.WriteByte(p, offs + bytes, (byte)((c & 0x3F) | 0x80));
                return bytes + 1;
            }

            byte mask = (byte)((0xFF << (9 - msbits_header)));
            Marshal.WriteByte(p, offs, (byte)(mask | c));
            return 1;
        }

        /// <summary>
        /// Overwrites every byte with zero before releasing the memory, so the text does not remain
        /// in the freed block.
        /// </summary>
        private void ZeroFreeHGlobal(IntPtr p, int length)
        {
            if (p.ToInt64() != 0)
            {
                for (int i = 0; i < length; i++)
                    Marshal.WriteByte(p, i, 0);
                Marshal.FreeHGlobal(p);
                p = IntPtr.Zero;
            }
        }

        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        protected override IntPtr Allocate(int length)
        {
            // The base constructor calls Allocate only for a positive length, and every
            // constructor here passes 0, so memory always arrives through SetPtr.
            return IntPtr.Zero; // Not used.
        }

        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        protected override void Free(IntPtr location)
        {
            // Releases each buffer by its origin. Buffers this class allocated are zeroed over
            // Length bytes and freed. Buffers from SecureStringToGlobalAlloc go back through the
            // matching ZeroFree call.
            if (location != IntPtr.Zero)
            {
                if (IsHGlobal)
                    ZeroFreeHGlobal(location, Length);
                else if (Unicode)
                    Marshal.ZeroFreeGlobalAllocUnicode(location);
                else
                    Marshal.ZeroFreeGlobalAllocAnsi(location);
            }
        }
    }

    /// <summary>
    /// Buffer allocated on COM task pool
    /// </summary>
    public class CoTaskMemBlock : UnmanagedMemoryBlock
    {
        public CoTaskMemBlock(int length) : base(length, false)
        {
        }

        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        protected override IntPtr Allocate(int length)
        {
            // Memory comes from the COM task allocator and goes back through FreeCoTaskMem below,
            // which skips zero pointers.
            return Marshal.AllocCoTaskMem(length);
        }

        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        protected override void Free(IntPtr location)
        {
            if (location != IntPtr.Zero)
                Marshal.FreeCoTaskMem(location);
        }
    }
}
