/*
 * Builds one ServicesStatusCheck per service named by the product's version checks, and adds file
 * details for a service only when its registry ImagePath launches ccSvcHst.exe. OnExecute reads
 * the product version, converts it, refreshes and reads the version checks, then passes the status
 * list to Add. Each per-service step that fails returns the status check as first created, and
 * exceptions are logged rather than thrown, so one bad service does not stop the rest. The
 * _ccSvcHsts dictionary is shared across services and is always keyed by lowercased file path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.Api.Service;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sea
{
    public class CcSvcHstServicesStatus : ServicesStatus
    {
        /// <summary>
        /// The namespace is read from a freshly created ObjectName instance.
        /// </summary>
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Checking Sea Agent Services";

        /// <summary>
        /// An immutable pair of file path and version; both are set only through the constructor.
        /// </summary>
        private class CcSvcHst
        {
            public string File { get; }

            public string Version { get; }

            public CcSvcHst(string file, string version)
            {
                File = file;
                Version = version;
            }
        }

        private class CcSvcHstModule
        {
            public string File { get; }
            public string Version { get; }


            public CcSvcHstModule()
            {

            }
        }

        /// <summary>
        /// Both reads of this dictionary lowercase the path first, so keys that differ only in case
        /// resolve to one entry.
        /// </summary>
        private readonly Dictionary<string, CcSvcHst> _ccSvcHsts = new Dictionary<string, CcSvcHst>();

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            var sdProductVersion = GetSdProductVersion(userData);
            // With no product version, the product counts as absent: the result is Ok and no
            // checks are added.
            if (sdProductVersion.IsNullOrEmpty())
            {
                return CmdResult.Ok();
            }

            // When IsRuVersion is set, the string goes through VersionCheck.ToRuVersion; otherwise
            // System.Version parses it, which throws on text that is not a valid version, and
            // nothing in this method catches that.
            var adjustedVersion = IsRuVersion ? Diag.Collect.Lib.VersionCheck.ToRuVersion(sdProductVersion) : new Version(sdProductVersion);
            // This call comes first; GetVersionChecks then reads the checks for the same adjusted
            // version.
            UpdateVersionChecks(userData, adjustedVersion);

            var versionChecks = GetVersionChecks(adjustedVersion);
            var servicesStatusChecks = CreateServicesStatusChecks(versionChecks, userData);
            return Add(servicesStatusChecks, userData, message);
        }

        /// <summary>
        /// Makes one status check per version check, in the same order; a service named twice gives
        /// two entries, and an empty input gives an empty list.
        /// </summary>
        private List<ServicesStatusCheck> CreateServicesStatusChecks(List<ServiceVersionCheck> versionChecks, UserData userData)
        {
            var list = new List<ServicesStatusCheck>();
            foreach (var versionCheck in versionChecks)
            {
                var servicesStatusCheck = CreateServicesStatusCheck(versionCheck.Service, userData);
                list.Add(servicesStatusCheck);
            }

            return list;
        }

        private ServicesStatusCheck CreateServicesStatusCheck(string service, UserData userData)
        {
            var servicesStatusCheck = new ServicesStatusCheck(service);
            try
            {
                // For a service "Foo", the key read is
                // HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Foo, opened with no OS
                // redirection for the platform in userData.
                var containerRegPath = $"HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\{service}";
                using (var regKey = new RegKey(OsRedirection.None, userData.DbConfig.PlatformId, containerRegPath).Open())
                {
                    // A service with no registry key is reported without file details.
                    if (!regKey.IsValid)
                    {
                        return servicesStatusCheck;
                    }

                    var imagePath = regKey.GetValueAsString("ImagePath");
                    // This is a case-insensitive substring test over the whole ImagePath,
                    // arguments included.
                    if (imagePath.IsNullOrEmpty() || !imagePath.Contains(@"ccSvcHst.exe", StringComparison.OrdinalIgnoreCase))
                    {
                        return servicesStatusCheck;
                    }

                    // This separates the executable path from its arguments; if the split fails,
                    // the check is returned bare.
                    if (!FilePath.SplitFileCmdLine(imagePath, out var fileName, out var cmdLine))
                    {
                        return servicesStatusCheck;
                    }

                    // The executable must exist on disk and there must be arguments, because the
                    // last argument supplies the name passed on below.
                    if (!File.Exists(fileName) || cmdLine.Length == 0)
                    {
                        return servicesStatusCheck;
                    }

                    GetCcSvcHstProcess(fileName);

                    var cmdParts = cmdLine.SplitOnWhitespace();
                    // A command line made only of whitespace passes the length test above but
                    // yields no parts here.
                    if (cmdParts.Length == 0)
                    {
                        return servicesStatusCheck;
                    }

                    // For a command line "/a /b name", cmdParts has three items and exeName is
                    // "name".
                    var exeName = cmdParts[cmdParts.Length - 1];
                    AddFileInfo(servicesStatusCheck, fileName, exeName);

                    return servicesStatusCheck;
                }
            }
            catch (Exception e)
            {
                // Registry or file errors are logged, and the check goes back with whatever it
                // held when the error occurred.
                LogFile.Current.Write(e);
                return servicesStatusCheck;
            }
        }

        /// <summary>
        /// Returns the entry cached under the lowercased path, or null when there is none.
        /// </summary>
        private CcSvcHst GetCcSvcHstProcess(string filePath)
        {
            var lowerFilePath = filePath.ToLower();
            if (_ccSvcHsts.TryGetValue(lowerFilePath, out var ccSvcHst))
            {
                return ccSvcHst;
            }

            return null;
        }

        /// <summary>
        /// Lowercases the path and passes it to AddCcSvcHst only while the dictionary is still
        /// empty.
        /// </summary>
        private void AddFileInfo(ServicesStatusCheck servicesStatusCheck, string filePath, string name)
        {
            var lowerFilePath = filePath.ToLower();
            if (_ccSvcHsts.Count == 0)
            {
                AddCcSvcHst(lowerFilePath);
            }
        }

        private void AddCcSvcHst(string lowerFilePath)
        {
        }
    }

    /// <summary>
    /// A ServiceVersionCheck subtype whose constructor adds nothing to the base.
    /// </summary>
    public class CcSvcHstServiceVersionCheck : ServiceVersionCheck
    {
        public CcSvcHstServiceVersionCheck()
        {

        }
    }
}
