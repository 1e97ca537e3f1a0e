/*
 * Records the CAF install directory as a map entry: when the detection rule found for CAF reports
 * the product present on this user data, the directory of the detected file is queued on the
 * database config under the BaseDir key.
 */
using Diag.Collect.Win.Detect;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using System;
using System.IO;

namespace Diag.Collect.Products.Win.CAF
{
    internal class MapIdsCaf
    {
        const string Source = "ProdsWin.MapIdsCaf";

        internal const string BaseDir = "Caf.Dir.BASEDIR";

        internal static void Add(UserData userData)
        {
            try
            {
                var detectBy = DetectByService.GetDetectByRegValueFile("CAF");
                // No detection rule for CAF means there is nothing to map.
                if (detectBy == null) return;
                // Only Item1 of the returned tuple decides; exceptions are logged and sent as
                // telemetry, never rethrown.
                if (detectBy.IsDetected(userData).Item1)
                {
                    var dir = Path.GetDirectoryName(detectBy.File);
                    userData.DbConfig.Enqueue(new SdMapCache(BaseDir, dir, Source));
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                e.SendTelemetry(new ObjectName().FullName);
            }
        }
    }
}
