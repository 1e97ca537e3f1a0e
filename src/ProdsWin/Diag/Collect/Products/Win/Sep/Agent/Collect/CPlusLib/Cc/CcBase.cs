using System;
using System.Runtime.InteropServices;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc
{
    /// <summary>
    /// One native read: TryGet fetches the native result once and copies it out; Dispose hands the
    /// native memory back to the library. A result of NotFound fails TryGet without being an
    /// actual error.
    /// </summary>
    public abstract class CcBase : ICcValueWrapper
    {
        private IntPtr _handle;
        private IStLibC _lib;
        private bool _isRead;

        public string Error { get; private set; }
        public bool IsOk { get; private set; }
        public bool IsActualError { get; private set; }

        public bool TryGet()
        {
            if (_isRead)
                return IsOk;
            _isRead = true;

            _lib = StLibC.Current;
            if (_lib == null)
                return SetError("Unable to load correct StLibCx Dll", isActualError: true);

            _handle = Fetch(_lib);
            if (_handle == IntPtr.Zero)
                return SetError($"{GetType().Name}: native call returned NULL", isActualError: true);

            var (resultCode, error) = Read(_handle);
            if (resultCode != (int)CcResultCode.Ok)
                return SetError(string.IsNullOrEmpty(error) ? $"{GetType().Name}: result {resultCode}" : error,
                    isActualError: resultCode != (int)CcResultCode.NotFound);

            IsOk = true;
            return true;
        }

        private bool SetError(string error, bool isActualError)
        {
            Error = error;
            IsActualError = isActualError;
            IsOk = false;
            return false;
        }

        protected abstract IntPtr Fetch(IStLibC lib);
        protected abstract void Release(IStLibC lib, IntPtr handle);

        /// <summary>
        /// Copies the native result into managed members and gives its result code and error.
        /// </summary>
        protected abstract (int resultCode, string error) Read(IntPtr handle);

        public void Dispose()
        {
            if (_handle != IntPtr.Zero && _lib != null)
                Release(_lib, _handle);
            _handle = IntPtr.Zero;
        }
    }
}
