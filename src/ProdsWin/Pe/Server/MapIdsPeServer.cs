/*
 * Records directory map entries for the server product: the install folders of the symcscan and
 * CAF services, plus a log folder. Each install folder is the parent of the file that
 * DetectByService finds for the service. Each entry is queued as an SdMapCache in
 * userData.DbConfig under one of the fixed ids. A service that has no detection entry, or is not
 * detected, just skips its entry, and exceptions are written to the log file instead of
 * propagating.
 */
using Diag.Collect.Win.Detect;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Diag.Collect.Products.Win.Pe.Server
{
    /// <summary>
    /// This class adds Protection Engine server map ids.
    /// </summary>
    class MapIdsPeServer
    {
        private const string Source = "ProdsWin.MapIdsSea";

        internal const string Base = "SpeServer.Dir.Base";
        internal const string CafBase = "SpeServer.Dir.CafBase";
        internal const string Log = "SpeServer.Dir.Log";

        internal static void Add(UserData userData)
        {
            // The three steps do not depend on each other's results, but an exception escaping one
            // of them skips the steps after it.
            try
            {
                AddDirFromService(userData, "symcscan", Base);

                AddDirFromService(userData, "CAF", CafBase);

                AddLogDir(userData);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        private static void AddDirFromService(UserData userData, string service, string id)
        {
            var dir = GetDirFromService(service, userData);

            if (dir.IsNullOrEmpty())
            {
                return;
            }

            AddSdMapDir(userData, id, dir);
        }

        /// <summary>
        /// The log folder defaults to &lt;install dir&gt;\log. A non-empty value attribute at
        /// configuration/Logging/LogDir in configuration.xml replaces it, with any ending slash
        /// removed. If the XML cannot be read, the exception is logged and no Log entry is queued.
        /// </summary>
        private static void AddLogDir(UserData userData)
        {
            var dir = GetDirFromService("symcscan", userData);

            if (dir.IsNullOrEmpty())
            {
                return;
            }

            try
            {
                var configurationFile = Path.Combine(dir, "configuration.xml");
                var logDir = Path.Combine(dir, "log");
                using (XmlReader r = XmlReader.Create(configurationFile))
                {
                    var d = XDocument.Load(r);
                    // Each ?. returns null when an element or attribute is missing, so a partial
                    // configuration falls back to the default folder.
                    var v = d.Element("configuration")?.Element("Logging")?.Element("LogDir")?.Attribute("value")?.Value;
                    if (!v.IsNullOrEmpty())
                    {
                        logDir = v.RemoveEndingSlash();
                    }
                };
                AddSdMapDir(userData, Log, logDir);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        /// <summary>
        /// Returns null when the service has no detection entry or is not detected; otherwise it
        /// returns the folder of the detected file, so C:\P\x.exe gives C:\P.
        /// </summary>
        private static string GetDirFromService(string service, UserData userData)
        {
            var detectBy = DetectByService.GetDetectByRegValueFile(service);
            if (detectBy == null)
            {
                return null;
            }

            // Item1 of the tuple is the detected flag.
            if (!detectBy.IsDetected(userData).Item1)
            {
                return  null;
            }

            return Path.GetDirectoryName(detectBy.File);
        }

        private static void AddSdMapDir(UserData userData, string id, string valueStr)
        {
            userData.DbConfig.Enqueue(new SdMapCache(id, valueStr, Source));
        }
    }
}
