/*
 * Looks up the product install folder in the registry and, when it is found, queues it as a path
 * map entry under Base; any exception is logged and dropped.
 */
using System;
using Diag.Collect.Win.Detect;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;

namespace Diag.Collect.Products.Win.Pe.Console
{
    internal class MapIdsSPeConsole
    {
        private const string Source = "ProdsWin.MapIdsSPeConsole";
        /// <summary>
        /// Map key under which the detected install folder is stored.
        /// </summary>
        internal const string Base = "SpeConsole.Dir.Base";

        internal static void Add(UserData userData)
        {
            try
            {
                var regValue = new RegFirstSubkeyValue
                {
                    OsRedirection = OsRedirection.WowNative,
                    ValueName = "InstallDir",
                    Path = @"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Cmaf\SPE"
                };
                (bool isValid, string valueData) = regValue.IsDetected(userData.DbConfig.PlatformId);
                // When nothing is detected, no entry is queued, so later lookups of Base find no
                // value.
                if (isValid)
                {
                    userData.DbConfig.Enqueue(new SdMapCache(Base, valueData, Source));
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }
    }
}
