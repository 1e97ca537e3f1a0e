/*
 * Wraps three reads of the native Cc settings store: one typed value, all values at a path, and
 * the child key names under a path. Each reader gives CcBase a Fetch that returns a native handle,
 * a Read that marshals the structure behind that handle into managed results, and a Release
 * through the matching Delete call. Read returns the native result code and error text. Data is
 * kept only when the code is Ok, so NotFound leaves Value null or the lists empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc
{
    /// <summary>
    /// Reads the single value name at path, as the kind T says.
    /// </summary>
    public class CcValue<T> : CcBase where T : CcData, new()
    {
        private readonly string _path;
        private readonly string _name;

        public T Value { get; private set; }

        public CcValue(string path, string name)
        {
            _path = path;
            _name = name;
        }

        /// <summary>
        /// A throwaway T is built only to ask which value kind to request; for example, CcDword
        /// asks for Dword (1).
        /// </summary>
        protected override IntPtr Fetch(IStLibC lib) => lib.GetCcValue(_path, _name, new T().Type);

        protected override void Release(IStLibC lib, IntPtr handle) => lib.DeleteCcValue(handle);

        protected override (int resultCode, string error) Read(IntPtr handle)
        {
            var native = Marshal.PtrToStructure<CcNativeValue>(handle);
            // Any code other than Ok leaves Value unset, so it stays null.
            if (native.ResultCode == (int)CcResultCode.Ok)
            {
                Value = new T();
                // Set copies the union member for T's kind, such as ULong for CcFileTime.
                Value.Set(native);
            }
            return (native.ResultCode, native.Error);
        }
    }

    /// <summary>
    /// Reads all values stored directly at path.
    /// </summary>
    public class CcValues : CcBase
    {
        private readonly string _path;

        public List<CcNamedValue> Values { get; } = new List<CcNamedValue>();

        public CcValues(string path)
        {
            _path = path;
        }

        protected override IntPtr Fetch(IStLibC lib) => lib.GetCcValues(_path);

        protected override void Release(IStLibC lib, IntPtr handle) => lib.DeleteCcValues(handle);

        protected override (int resultCode, string error) Read(IntPtr handle)
        {
            var native = Marshal.PtrToStructure<CcNativeValues>(handle);
            if (native.ResultCode == (int)CcResultCode.Ok)
            {
                // Each element becomes a CcNamedValue holding its text form, so binary values
                // arrive as hex.
                foreach (var value in native.ReadValues())
                    Values.Add(new CcNamedValue(value));
            }
            return (native.ResultCode, native.Error);
        }
    }

    /// <summary>
    /// Reads the names of the child keys under path.
    /// </summary>
    public class CcSettings : CcBase
    {
        private readonly string _path;

        public List<string> Names { get; } = new List<string>();

        public CcSettings(string path)
        {
            _path = path;
        }

        protected override IntPtr Fetch(IStLibC lib) => lib.GetCcSettings(_path);

        protected override void Release(IStLibC lib, IntPtr handle) => lib.DeleteCcSettings(handle);

        protected override (int resultCode, string error) Read(IntPtr handle)
        {
            var native = Marshal.PtrToStructure<CcNativeSettings>(handle);
            // ReadNames stops at Count or at a null array pointer.
            if (native.ResultCode == (int)CcResultCode.Ok)
                Names.AddRange(native.ReadNames());
            return (native.ResultCode, native.Error);
        }
    }
}
