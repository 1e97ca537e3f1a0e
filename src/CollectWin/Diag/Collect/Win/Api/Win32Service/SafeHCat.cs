/*
 * Wraps the two catalog handles of the CryptCATAdmin API as SafeHandles, so each is released once
 * by its own release call. A catalog context keeps the administrator context it came from, because
 * its release call needs it.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Diag.Collect.Win.Api.Win32Service
{
    /// <summary>A catalog administrator context (HCATADMIN), released with CryptCATAdminReleaseContext.</summary>
    public sealed class SafeHCatAdmin : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// With ownsHandle false, ReleaseHandle never runs. A handle of 0 or -1 counts as invalid
        /// and is never released.
        /// </summary>
        public SafeHCatAdmin(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle() => CryptCATAdminReleaseContext(handle, 0);

        [DllImport("wintrust.dll", SetLastError = true)]
        private static extern bool CryptCATAdminReleaseContext(IntPtr hCatAdmin, uint dwFlags);
    }

    /// <summary>
    /// A catalog context (HCATINFO) found through an administrator context; released with
    /// CryptCATAdminReleaseCatalogContext, which needs that administrator context.
    /// </summary>
    public sealed class SafeHCatInfo : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Kept as a raw IntPtr, so the administrator context has to stay open until every catalog
        /// handle made from it has been released.
        /// </summary>
        private readonly IntPtr _hCatAdmin;

        public SafeHCatInfo(IntPtr hCatAdmin, IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            _hCatAdmin = hCatAdmin;
            SetHandle(handle);
        }

        protected override bool ReleaseHandle() => CryptCATAdminReleaseCatalogContext(_hCatAdmin, handle, 0);

        [DllImport("wintrust.dll", SetLastError = true)]
        private static extern bool CryptCATAdminReleaseCatalogContext(IntPtr hCatAdmin, IntPtr hCatInfo, uint dwFlags);
    }
}
