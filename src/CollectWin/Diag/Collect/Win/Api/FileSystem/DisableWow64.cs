namespace Diag.Collect.Win.Api.FileSystem
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Disable/Enable wow64 file system redirection.
    /// https://learn.microsoft.com/en-us/windows/win32/winprog64/wow64fsredirection .
    /// </summary>
    internal class DisableWow64 : IDisposable
    {
        /// <summary>
        /// Disable Wow64 redirection using OS api.
        /// </summary>
        /// <param name="ptr">A pointer that receives information required to revert to the previous state.</param>
        /// <returns>true on success.</returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);

        /// <summary>
        ///  Restores the file system redirection ptr on the calling thread to its previous state.
        /// </summary>
        /// <param name="ptr">An IntPtr returned by a successful call to the Wow64DisableWow64FsRedirection function.</param>
        /// <returns>
        /// If the function succeeds, the return value is nonzero.
        /// If the function fails, the return value is zero.To get extended error information, call GetLastError.
        /// </returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);

        /// <summary>
        /// Catches for exception when OS does not support the API.
        /// </summary>
        private static bool _Wow64DisableException = false;

        /// <summary>
        /// The Wow64 ptr.
        /// </summary>
        private IntPtr wow64 = IntPtr.Zero;

        /// <summary>
        /// Indicate whether API succeeded.
        /// </summary>
        private bool wow64_disabled = false;

        /// <summary>Initializes a new instance of the <see cref="DisableWow64"/> class.
        /// Disable Wow64 redirection.
        /// If the Operating system does not support this API, no exception is
        /// raised.
        /// </summary>
        /// <param name="disable_wow64">true to disable wow64 file system redirection.</param>
        public DisableWow64(bool disable_wow64)
        {
            // Once the entry point is found missing, later instances skip the call for the life of
            // the process.
            if (disable_wow64 && !_Wow64DisableException)
            {
                try
                {
                    // Redirection is switched off for the calling thread only, so the work and
                    // Dispose must run on the thread that made this instance.
                    this.wow64_disabled = Wow64DisableWow64FsRedirection(ref this.wow64);
                }
                catch (EntryPointNotFoundException)
                {
                    // Not supported.
                    _Wow64DisableException = true;
                }
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DisableWow64"/> class.
        /// </summary>
        ~DisableWow64()
        {
            // The finalizer runs on the finalizer thread, not on the thread whose redirection was
            // switched off.
            if (this.wow64_disabled)
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// Re-Enable wow64 redirection.
        /// </summary>
        public void Dispose()
        {
            // The flag makes repeated Dispose calls harmless and means the handle is reverted only
            // after a successful disable.
            if (this.wow64_disabled)
            {
                // The result is ignored; the flag is cleared even if the revert fails.
                Wow64RevertWow64FsRedirection(this.wow64);
                this.wow64_disabled = false;
            }
        }
    }
}
