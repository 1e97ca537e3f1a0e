/*
 * Reads every entry of one section of an INI file through the Win32 GetPrivateProfileSection call
 * and returns the entries as a string array, using an unmanaged buffer that is freed before
 * returning.
 */
using System;
using System.Runtime.InteropServices;

namespace Diag.Collect.Win.Api
{
    public class IniReader
    {
        [DllImport("Kernel32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern uint GetPrivateProfileSection([In][MarshalAs(UnmanagedType.LPStr)]string strSectionName, [In]IntPtr pReturnedString, [In]uint nSize, [In][MarshalAs(UnmanagedType.LPStr)]string strFileName);

        public static string[] GetAllKeysInIniFileSection(string strSectionName, string strIniFileName)
        {
            ///MAX Buffer - this is a known constant, not an arbitrary number :) 
            const int maxReturnStrLength = 32767;
            IntPtr pReturnedString = Marshal.AllocHGlobal(maxReturnStrLength);
            string[] strArrayContainingAllKeysInGivenSection = new string[0];
            uint nRetVal = 0;
            // The API fills the buffer with null-terminated entries followed by one extra null and
            // returns the number of characters copied, not counting that final null; a missing
            // section returns 0, which leaves the array empty.
            nRetVal = GetPrivateProfileSection(strSectionName, pReturnedString, (uint)maxReturnStrLength, strIniFileName);

            long pReturnedStringAsInt = pReturnedString.ToInt64();
            long pReturnedStringEndOffset = pReturnedStringAsInt + nRetVal;
            const int nullCharOffset = 1;
            while (pReturnedStringAsInt < pReturnedStringEndOffset)
            {
                string strBuffer = Marshal.PtrToStringAnsi(new IntPtr(pReturnedStringAsInt));
                int nArrayIndex = strArrayContainingAllKeysInGivenSection.Length;
                Array.Resize<string>(ref strArrayContainingAllKeysInGivenSection, nArrayIndex + 1);
                strArrayContainingAllKeysInGivenSection[nArrayIndex] = strBuffer;
                // Steps past the entry plus its terminator: for "a=1\0b=2\0\0" the return is 8,
                // the first step moves 4 to "b=2" and the second reaches 8, which ends the loop.
                pReturnedStringAsInt = pReturnedStringAsInt + strBuffer.Length + nullCharOffset;
            }
            Marshal.FreeHGlobal(pReturnedString);
            pReturnedString = IntPtr.Zero;
            return strArrayContainingAllKeysInGivenSection;
        }
    }
}
