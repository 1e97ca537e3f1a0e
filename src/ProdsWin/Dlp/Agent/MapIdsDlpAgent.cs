/*
 * Finds the DLP Agent folder from the ImagePath value of the EDPA service key and stores it in the
 * map cache as DlpAgent.Dir.ProgramFiles, tagged with this class as its source. Detection reads
 * the 32-bit registry view. If nothing is detected, nothing is queued, and any exception is only
 * written to the log file.
 */
using System;
using System.IO;
using Diag.Collect.Win.Detect;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using JetBrains.Annotations;

namespace Diag.Collect.Products.Win.Dlp.Agent
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class MapIdsDlpAgent
    {
        private const string Source = nameof(ProdsWin) + "." + nameof(MapIdsDlpAgent);
        internal const string ProgramFiles = "DlpAgent.Dir.ProgramFiles";

        internal static void Add(UserData userData)
        {
            try
            {
                var detect = new DetectByRegValueFile
                             {
                                 OsRedirection = OsRedirection.Bit32,
                                 RegPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\EDPA",
                                 RegValueName = "ImagePath"
                             };
                if (detect.IsDetected(userData).Item1)
                {
                    // Only the directory of the detected file is kept; for example, a file at
                    // C:\A\b.exe gives C:\A.
                    var dir = Path.GetDirectoryName(detect.File);
                    userData.DbConfig.Enqueue(new SdMapCache(ProgramFiles, dir, Source));
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }
    }
}
