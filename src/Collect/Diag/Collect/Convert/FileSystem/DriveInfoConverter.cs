/*
 * Turns a DriveInfo into an FsDriveCache record, reading most drive properties through helpers
 * that fall back to a default instead of throwing. Label, format and sizes are queried only for
 * ready drives. A drive that is not ready gets an empty label, the Unknown format and zero sizes,
 * so every field is assigned in both branches.
 */
using Diag.Database.Models.FileSystem;
using static Diag.Database.Models.FileSystem.FsDrive.Enums;
using Diag.Lib;

using System;
using System.IO;

namespace Diag.Collect.Convert.FileSystem
{
    public static class DriveInfoConverter
    {
        public static FsDriveCache Convert(this DriveInfo drive, SdOs.PlatformId platformId)
        {
            // The Id is computed by Sha256OsId from the drive name together with the platform id.
            FsDriveCache driveCache = new FsDriveCache
            {
                Id = drive.Name.Sha256OsId(platformId),
                Name = drive.Name
            };

            driveCache.Drive = GetDriveType(drive);
            driveCache.IsReady = drive.IsReady;

            if (drive.IsReady)
            {
                driveCache.Label = GetLabel(drive);
                driveCache.Format = GetDriveFormat(drive);
                driveCache.AvailableFreeSpaceI = GetFreeSpace(drive);
                // Each size is kept both as a raw byte count and as text produced by
                // SdConvert.FormatSize.
                driveCache.AvailableFreeSpace = SdConvert.FormatSize(driveCache.AvailableFreeSpaceI);
                driveCache.TotalFreeSpaceI = GetTotalFreeSpace(drive);
                driveCache.TotalFreeSpace = SdConvert.FormatSize(driveCache.TotalFreeSpaceI);
                driveCache.TotalSizeI = GetTotalSize(drive);
                driveCache.TotalSize = SdConvert.FormatSize(driveCache.TotalSizeI);
            }
            else
            {
                driveCache.Label = "";
                driveCache.Format = FormatType.Unknown.ToString();
                driveCache.AvailableFreeSpaceI = 0;
                // Drives that are not ready store the literal "0" rather than a FormatSize result.
                driveCache.AvailableFreeSpace = "0";
                driveCache.TotalFreeSpaceI = 0;
                driveCache.TotalFreeSpace = "0";
                driveCache.TotalSizeI = 0;
                driveCache.TotalSize = "0";
            }

            return driveCache;
        }

        /// <summary>
        /// DriveInfo members can throw when a volume is unavailable or access is denied; this
        /// helper and the ones below swallow that and return a neutral value.
        /// </summary>
        private static string GetLabel(DriveInfo drive)
        {
            try
            {
                return drive.VolumeLabel;
            }
            catch (Exception)
            {
                // ignored
            }

            return string.Empty;
        }

        private static string GetDriveType(DriveInfo drive)
        {
            DriveType type;

            try
            {
                type = drive.DriveType;
                return type.ToString();
            }
            catch (Exception)
            {
                // ignored
            }

            type = DriveType.Unknown;
            return type.ToString();
        }

        /// <summary>
        /// Returns the reported file system name only if Enum.Parse accepts it as a FormatType
        /// member, matched case-sensitively; names it rejects, or an empty name, become Unknown.
        /// </summary>
        private static string GetDriveFormat(DriveInfo drive)
        {
            if (drive.DriveFormat.IsNullOrEmpty()) return FormatType.Unknown.ToString();

            try
            {
                Enum.Parse(typeof(FormatType), drive.DriveFormat);
                return drive.DriveFormat;
            }
            catch (IOException)
            {
                // ignored
            }
            catch (ArgumentException)
            {
                // ignored
            }

            return FormatType.Unknown.ToString();
        }

        /// <summary>
        /// Free space available to the current user, which can be less than TotalFreeSpace when
        /// quotas apply; 0 on failure.
        /// </summary>
        private static long GetFreeSpace(DriveInfo drive)
        {
            try
            {
                return drive.AvailableFreeSpace;
            }
            catch
            {
                // ignored
            }

            return 0;
        }

        private static long GetTotalFreeSpace(DriveInfo drive)
        {
            try
            {
                return drive.TotalFreeSpace;
            }
            catch
            {
                // ignored
            }

            return 0;
        }

        private static long GetTotalSize(DriveInfo drive)
        {
            try
            {
                return drive.TotalSize;
            }
            catch
            {
                // ignored
            }

            return 0;
        }
    }
}
