using System;

namespace Diag.Lib
{
    public static partial class DllVerify
    {
        private partial class WinTrustData
        {
            /// <summary>
            /// Checks the embedded signature of one file: the union holds a WINTRUST_FILE_INFO with
            /// the path, freed again by Dispose through WinTrustFileInfo.Cleanup.
            /// </summary>
            internal WinTrustData(string filename)
                : this(WinTrustDataChoice.File, new WinTrustFileInfo().MarshalOut(filename))
            {
            }
        }
    }
}
