/*
 * Defines platform bit flags that combine under the Flags attribute. Extension methods test a
 * PlatformId value against one or more operating-system flags, ignoring the Ui and Console bits.
 */
using System;

namespace Diag
{
    public static class SdOs
    {
        [Flags]
        public enum PlatformId
        {
            None = 0,
            All = 255,
            Ui = 1,
            Console = 2,
            Win32 = 4,
            Win64 = 8,
            /// <summary>
            /// Win is 4 + 8 + 64 = 76, and All is 255, so All sets every one of the low eight bits.
            /// </summary>
            Win = Win32 | Win64 | WinArm64,
            Linux = 16,
            Mac = 32,
            WinArm64 = 64,
        }


        public static bool IsOsSystemUnix(this PlatformId platformId)
        {
            return platformId.HasFlag(PlatformId.Mac) || platformId.HasFlag(PlatformId.Linux);
        }

        public static bool HasOsFlag(this PlatformId platformId, PlatformId hasOsFlag)
        {
            // Asking exactly for Win means not Unix, so any value with neither Mac nor Linux
            // passes, even None, and All fails because it includes Linux.
            if (hasOsFlag == PlatformId.Win)
            {
                return (!platformId.IsOsSystemUnix());
            }

            // Otherwise the result is true if any OS flag is set in both values. For example,
            // Win64 plus Console checked against Win32 plus Win64 matches on Win64.
            if (platformId.HasOsFlag(hasOsFlag, PlatformId.Win32))
            {
                return true;
            }

            if (platformId.HasOsFlag(hasOsFlag, PlatformId.Win64))
            {
                return true;
            }

            if (platformId.HasOsFlag(hasOsFlag, PlatformId.WinArm64))
            {
                return true;
            }

            if (platformId.HasOsFlag(hasOsFlag, PlatformId.Mac))
            {
                return true;
            }

            if (platformId.HasOsFlag(hasOsFlag, PlatformId.Linux))
            {
                return true;
            }

            return false;
        }

        private static bool HasOsFlag(this PlatformId platformId, PlatformId hasOsFlag, PlatformId checkThisFlag)
        {
            if (hasOsFlag.HasFlag(checkThisFlag))
            {
                if (platformId.HasFlag(checkThisFlag))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
