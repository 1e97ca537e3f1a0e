/*
 * Records the first scan error for the whole process. AddError logs and stores the exception and
 * its kind only while IsError is false, so later errors are ignored and the first one stays in
 * Exception and KnownError.
 */
using System;

namespace Diag.Script
{
    public static class ScanError
    {
        public enum KnownErrorTypes
        {
            Unknown,
            DiskFull
        }

        /// <summary>
        /// The field is volatile so that other threads read the current flag value without locking.
        /// </summary>
        static public volatile bool IsError = false;
        static public Exception Exception = null;
        static public KnownErrorTypes KnownError = KnownErrorTypes.Unknown;

        public static void AddError(Exception exception, KnownErrorTypes knownError)
        {
            if (IsError == true)
            {
                return;
            }

            LogFile.Current.Write($"Setting ScanError.IsError to true for {knownError}");

            IsError = true;
            Exception = exception;
            KnownError = knownError;
        }
    }
}
