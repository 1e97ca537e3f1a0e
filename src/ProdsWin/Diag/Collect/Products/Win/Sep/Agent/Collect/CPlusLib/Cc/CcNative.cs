using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc
{
    /// <summary>
    /// Result codes in the native structures: only Ok carries data, and NotFound is a normal
    /// outcome (the value or key is absent), not an actual error.
    /// </summary>
    internal enum CcResultCode
    {
        Ok = 0,
        NotFound = 1,
    }

    /// <summary>
    /// One value as the native library returns it from GetCcValue, and as each element of the
    /// array behind GetCcValues. The union member matching Type holds the data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct CcNativeValue
    {
        public int ResultCode;
        [MarshalAs(UnmanagedType.LPWStr)] public string Error;
        [MarshalAs(UnmanagedType.LPWStr)] public string Name;
        [MarshalAs(UnmanagedType.I4)] public CcDtoHelper.CcValueType Type;
        public uint Dword;
        public ulong ULong;
        [MarshalAs(UnmanagedType.LPWStr)] public string String;
        public int BinarySize;
        public IntPtr Binary;

        /// <summary>
        /// The text form stored and compared by callers: dwords and 64-bit values in decimal,
        /// binary data in hex.
        /// </summary>
        public string ValueStr
        {
            get
            {
                switch (Type)
                {
                    case CcDtoHelper.CcValueType.Dword:
                        return Dword.ToString();
                    case CcDtoHelper.CcValueType.FileTime:
                    case CcDtoHelper.CcValueType.ULong:
                        return ULong.ToString();
                    case CcDtoHelper.CcValueType.String:
                        return String ?? string.Empty;
                    case CcDtoHelper.CcValueType.Binary:
                        if (Binary == IntPtr.Zero || BinarySize <= 0)
                            return string.Empty;
                        var bytes = new byte[BinarySize];
                        Marshal.Copy(Binary, bytes, 0, BinarySize);
                        return System.Convert.ToHexString(bytes);
                    default:
                        return string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Header behind GetCcValues: Count values of CcNativeValue laid out one after another.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct CcNativeValues
    {
        public int ResultCode;
        [MarshalAs(UnmanagedType.LPWStr)] public string Error;
        public int Count;
        public IntPtr Values;

        public List<CcNativeValue> ReadValues()
        {
            var list = new List<CcNativeValue>(Math.Max(Count, 0));
            var size = Marshal.SizeOf<CcNativeValue>();
            for (int i = 0; i < Count && Values != IntPtr.Zero; i++)
                list.Add(Marshal.PtrToStructure<CcNativeValue>(Values + i * size));
            return list;
        }
    }

    /// <summary>
    /// Header behind GetCcSettings: Count pointers to the child key names.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct CcNativeSettings
    {
        public int ResultCode;
        [MarshalAs(UnmanagedType.LPWStr)] public string Error;
        public int Count;
        public IntPtr Names;

        public List<string> ReadNames()
        {
            var list = new List<string>(Math.Max(Count, 0));
            for (int i = 0; i < Count && Names != IntPtr.Zero; i++)
                list.Add(Marshal.PtrToStringUni(Marshal.ReadIntPtr(Names, i * IntPtr.Size)));
            return list;
        }
    }
}
