/*
 * Extension methods that turn a WinError into a thrown Win32Exception or a display string; only
 * SUCCESS avoids the throw and yields an empty display string.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.ComponentModel;

namespace Diag.Collect.Win.Api
{
    public static class WinErrorExtensions
    {
        public static void ThrowIfNotSuccess(this WinError error)
        {
            if (error != WinError.SUCCESS)
            {
                Throw(error);
            }
        }

        public static void Throw(this WinError error)
        {
            throw new Win32Exception((int)error);
        }

        /// <summary>
        /// Translate the error code for display, including its decimal value and text description.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static string TranslateForDisplay(this WinError error)
        {
            if (error == WinError.SUCCESS)
            {
                return "";
            }

            // ORing with 0x80070000 turns the Win32 code into an HRESULT in the Win32 facility, so
            // 5 becomes 0x80070005 and the runtime can supply a message. That message goes through
            // TruncateAt with '(' and is trimmed, giving output shaped like "5 (text)".
            var exception = Marshal.GetExceptionForHR(unchecked((int)0x80070000) | (int)error);
            var message = exception.Message.TruncateAt('(');
            return ((int)error).ToString() + " (" + message.Trim() + ")";
        }
    }
}
