/*
 * Collects the endpoint agent's exception settings. It first finds a GEH setting root for the
 * server side and one for the client side, then runs every exception-category collector against
 * each root it found. OnExecute logs an error and stops early when StLibC.Current is null.
 * GetGehPath picks each root from the first candidate path whose CC lookup returns a value. The
 * category classes shown here share the Exceptions command's queue: for each group name they build
 * a SepAgentException and a typed cache row, encrypt the sensitive strings with the user's key,
 * and enqueue the row. After the loop they register a view with their column list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    public class Exceptions : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting SEP Agent Exceptions";

        /// <summary>
        /// Candidates are tried in list order and the first one that yields a value wins, so Client
        /// is used before Final.
        /// </summary>
        private static List<string> _gehClientPaths = new List<string>() { "SEP\\Settings\\Client\\GEH", "SEP\\Settings\\Final\\GEH" };
        private static List<string> _gehServerPaths = new List<string>() { "SEP\\Settings\\Server\\GEH" };

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // Returns Ok rather than an error, so the command still counts as finished while
                // the error appears only in the log entry.
                if (StLibC.Current == null)
                {
                    Enqueue(SdCmdLogCreate.Create(this, new ObjectName(),
                        SdCmdLog.Enums.LogType.Error,"Unable to load correct StLibCx Dll"));
                    return CmdResult.Ok();
                }

                var encryptKey = userData.EncryptionKey;
                // Only the server root gets the "\Default" suffix. The client root is passed to
                // the collectors exactly as GetGehPath returned it.
                var gehPath = GetGehPath(_gehServerPaths);
                if (!gehPath.IsNullOrEmpty())
                {
                    AddGehPath(userData, gehPath+"\\Default", encryptKey);
                }
                // Both roots can be present, in which case every category is collected twice, once
                // under each root.
                gehPath = GetGehPath(_gehClientPaths);
                if (!gehPath.IsNullOrEmpty())
                    AddGehPath(userData, gehPath, encryptKey);

                return CmdResult.Ok();
            }
            catch (Exception exc)
            {
                exc.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Exception, null);
                return CmdResult.ErrorExceptionReported(exc.Message);
            }
        }

        /// <summary>
        /// Each collector receives this command, so all of their rows land in the same queue. An
        /// exception from any Add call propagates to OnExecute's catch, which skips the remaining
        /// collectors and the client root.
        /// </summary>
        private void AddGehPath(UserData userData, string gehPath, EncryptionKey encryptKey)
        {
            new DirectoryException(this, encryptKey, gehPath, userData.IpcId).Add();
            new FileHashException(this, encryptKey, gehPath, userData.IpcId).Add();
            new FileNameExceptions(this, encryptKey, gehPath, userData.IpcId).Add();
            new UrlDomainException(this, encryptKey, gehPath, userData.IpcId).Add();
            new CertificateException(this, encryptKey, gehPath, userData.IpcId).Add();
            new FileExtensionException(this, encryptKey, gehPath, userData.IpcId).Add();
            new DnsHostFileChangeException(this, encryptKey, gehPath, userData.IpcId).Add();
        }

        /// <summary>
        /// Example: if the lookup on "SEP\Settings\Client\GEH" returns a first value "X", the
        /// result is "SEP\Settings\Client\GEH\X". A null result, an error result or an empty value
        /// list moves on to the next candidate, and an empty string means no candidate matched.
        /// </summary>
        private string GetGehPath(List<string> gehPaths)
        {
            foreach (var gehPath in gehPaths)
            {
                var ccValues = SepLib.GetCcValues(gehPath);
                if (ccValues != null && !ccValues.IsError && ccValues.CcValues.Count > 0 )
                    return gehPath +"\\"+ ccValues.CcValues[0].ValueStr;
            }

            return string.Empty;
        }
    }

    internal class FileExtensionException : CreateExceptions
    {
        /// <summary>
        /// IsEncrypted marks this column as holding ciphertext, which matches Add encrypting
        /// ThreatName before the row is enqueued.
        /// </summary>
        private static List<DbColumn> _columns = new List<DbColumn>()
        {
           new DbColumn("ThreatName","ThreatName", true){IsEncrypted = true},
        };

        protected override string DirName => "FileExtensionExceptions";
        protected override SepAgentException.Enums.ExceptionType ExceptionType => SepAgentException.Enums.ExceptionType.FileExtension;

        public FileExtensionException(Exceptions exceptions, EncryptionKey encryptionKey, string gehSetting, string ipcId) : base(exceptions, encryptionKey, gehSetting, ipcId)
        {

        }

        internal override void Add()
        {
            var groupNames = GetGehNames();
            foreach (var name in groupNames)
            {
                var ccValues = GetGehValues(name);
                var gehEx = CreateSepAgentException(ccValues);
                var local = new SepAgentExceptionFileExtensionCache()
                {
                    SepAgentException = gehEx,
                    ThreatName = GetCcValueStr(ccValues, "ThreatName", string.Empty),
                };
                 // The value is encrypted first and then copied into Description, so the
                 // exception's description also holds the encrypted text.
                 local.ThreatName = EncryptionKey.Encrypt(local.ThreatName);
                gehEx.Description = local.ThreatName;

                Exceptions.Enqueue(local);
            }

            // Runs after the loop, so the view is registered even when there are no group names.
            AddView($"Applications\\Endpoint Protection\\Agent\\Exceptions\\File Extension",
                typeof(SepAgentExceptionFileExtension), _columns);
        }
    }

    internal class FileHashException : CreateExceptions
    {
        /// <summary>
        /// FileSize is the only column without IsEncrypted, matching Add, which leaves the size as
        /// a plain integer.
        /// </summary>
        private static List<DbColumn> _columns = new List<DbColumn>()
        {
            new DbColumn("FileHash","Hash", true){IsEncrypted = true},
            new DbColumn("FileSize","Size", true),
            new DbColumn("Guid","Guid", true){IsEncrypted = true},
        };

        protected override string DirName => "FileHashExceptions";
        protected override SepAgentException.Enums.ExceptionType ExceptionType => SepAgentException.Enums.ExceptionType.FileHash;

        public FileHashException(Exceptions exceptions, EncryptionKey encryptionKey, string gehSetting, string ipcId) : base(exceptions, encryptionKey, gehSetting, ipcId)
        {

        }

        internal override void Add()
        {
            var groupNames = GetGehNames();
            foreach (var name in groupNames)
            {
                var ccValues = GetGehValues(name);
                var gehEx = CreateSepAgentException(ccValues);
                var local = new SepAgentExceptionFileHashCache()
                {
                    SepAgentException = gehEx,
                    FileHash = GetCcValueStr(ccValues, "FileHash", string.Empty),
                    Guid = GetCcValueStr(ccValues, "Guid", string.Empty),
                    FileSize = GetAsInt(ccValues, "FileSize"),
                };

                // The description is built from the plain values and then encrypted as one string.
                // This happens before FileHash and Guid are encrypted; reversing the order would
                // embed already encrypted fields inside the description.
                gehEx.Description = EncryptionKey.Encrypt($"Size: {local.FileSize}, Hash: {local.FileHash}, Guid: {local.Guid}");
                local.FileHash = EncryptionKey.Encrypt(local.FileHash);
                local.Guid = EncryptionKey.Encrypt(local.Guid);

                Exceptions.Enqueue(local);
            }

            AddView($"Applications\\Endpoint Protection\\Agent\\Exceptions\\File Hash",
                typeof(SepAgentExceptionFileHash), _columns);
        }

        /// <summary>
        /// Missing values default to "0". Example: "2048" gives 2048, while "abc" or "3000000000"
        /// (larger than int.MaxValue) fail TryParse and give 0.
        /// </summary>
        private int GetAsInt(List<CcValueDto> values, string nameOfValue)
        {
            if (int.TryParse(GetCcValueStr(values, nameOfValue, "0"), out int result))
                return result;

            return 0;
        }
    }

    internal class FileNameExceptions : CreateExceptions
    {
        private static readonly List<DbColumn> _columns = new List<DbColumn>()
        {
            new DbColumn("FileName","File Name", true){IsEncrypted = true},
        };

        protected override string DirName => "FileNameExceptions";
        protected override SepAgentException.Enums.ExceptionType ExceptionType => SepAgentException.Enums.ExceptionType.FileName;

        public FileNameExceptions(Exceptions exceptions, EncryptionKey encryptionKey, string gehSetting, string ipcId) : base(exceptions, encryptionKey, gehSetting, ipcId)
        {

        }

        internal override void Add()
        {
            var groupNames = GetGehNames();
            foreach (var name in groupNames)
            {
                var ccValues = GetGehValues(name);
                var gehEx = CreateSepAgentException(ccValues);
                var local = new SepAgentExceptionFileNameCache()
                {
                    SepAgentException = gehEx,
                    FileName = GetCcValueStr(ccValues, "FileName", string.Empty)
                };
                local.FileName = EncryptionKey.Encrypt(local.FileName);
                gehEx.Description = local.FileName;

                Exceptions.Enqueue(local);
            }

            AddView($"Applications\\Endpoint Protection\\Agent\\Exceptions\\File Name",
                typeof(SepAgentExceptionFileName), _columns);
        }

        /// <summary>
        /// Reads ScanCategories as an unsigned bit mask. Nothing is added if the value is empty or
        /// not a valid uint.
        /// </summary>
        private void AddScanCategories(List<CcValueDto> values, SepAgentExceptionFileName fileEx)
        {
            var scanCategories = GetCcValueStr(values, "ScanCategories", string.Empty);
            if (scanCategories.IsNullOrEmpty())
                return;

            if (!uint.TryParse(scanCategories, out uint local))
                return;

            // Example: a value of 3 adds "Auto-Protect" and "Scheduled and On-Demand scans", while
            // 4294967295 (all bits set) adds all three labels.
            if ((local & 0x01) == 0x01)
                fileEx.ScanCategories.Add("Auto-Protect");
            if ((local & 0x02) == 0x02)
                fileEx.ScanCategories.Add("Scheduled and On-Demand scans");
            if ((local & 0xFFFFFFFF) == 0xFFFFFFFF)
                fileEx.ScanCategories.Add("Behavioral Analysis");
        }
    }

    internal class UrlDomainException : CreateExceptions
    {
        private static List<DbColumn> _columns = new List<DbColumn>()
        {
           new DbColumn("UrlDomain","Url Domain", true){IsEncrypted = true},
        };

        protected override string DirName => "URLDomainExceptions";
        protected override SepAgentException.Enums.ExceptionType ExceptionType => SepAgentException.Enums.ExceptionType.UrlDomain;

        public UrlDomainException(Exceptions exceptions, EncryptionKey encryptionKey, string gehSetting, string ipcId) : base(exceptions, encryptionKey, gehSetting, ipcId)
        {

        }

        internal override void Add()
        {
            var groupNames = GetGehNames();
            foreach (var name in groupNames)
            {
                var ccValues = GetGehValues(name);
                var gehEx = CreateSepAgentException(ccValues);
                var local = new SepAgentExceptionUrlDomainCache()
                {
                    SepAgentException = gehEx,
                    UrlDomain = GetCcValueStr(ccValues, "URLDomain", string.Empty),
                };
                local.UrlDomain = EncryptionKey.Encrypt(local.UrlDomain);
                gehEx.Description = local.UrlDomain;

                Exceptions.Enqueue(local);
            }

            AddView($"Applications\\Endpoint Protection\\Agent\\Exceptions\\Url Domain",
                typeof(SepAgentExceptionUrlDomain), _columns);
        }
    }
}
