using System;
using Microsoft.Win32;

namespace Diag.Collect.Win.Api.Registry
{
    /// <summary>
    /// REG_BINARY, and any other kind kept as raw bytes (REG_NONE, resource lists); shown as hex pairs.
    /// </summary>
    public class RegBinary : RegValue
    {
        private readonly RegValueKind m_kind = RegValueKind.Binary;

        internal RegBinary(string name, byte[] data, RegistryValueKind kind = RegistryValueKind.Binary)
            : base(name, data)
        {
            m_kind = kind == RegistryValueKind.None ? RegValueKind.None : RegValueKind.Binary;
        }

        public RegBinary()
            : base()
        {
        }

        public RegBinary(string name, byte[] data)
            : this(name, data, RegistryValueKind.Binary)
        {
        }

        public override RegValueKind Kind => m_kind;

        public byte[] BinaryValue => Data ?? Array.Empty<byte>();
    }
}
