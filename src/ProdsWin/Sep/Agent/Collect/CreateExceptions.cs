/*
 * Base for the exception collectors. A derived type names its directory and exception kind, and
 * its Add reads the entry names under GehPath\DirName and then each entry's values. It turns those
 * values into a common exception record through CreateSepAgentException and finally calls AddView.
 * Reads go through SepLib: a null, error or thrown result becomes an empty list, and thrown errors
 * are logged against the Exceptions command, which also receives the queued records and views.
 * Owner, protection technology and action codes are mapped to enum names and labels here, so
 * derived types only add their own fields and columns.
 */
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Seltabex.Database;
using System;
using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    /// <summary>
    /// class is abstract because it provides common methods for adding different exceptions types.
    /// </summary>
    abstract class CreateExceptions
    {
        protected const string BaseViewPath = "Applications\\Endpoint Protection\\Agent\\Exceptions\\";

        /// <summary>
        /// Each derived class must declare its directory name to search for an exclusion value
        /// </summary>
        protected abstract string DirName { get; }

        //Exceptions used only as a dbWriterCmd which contains the user data
        protected Exceptions Exceptions { get; }

        //Agent Geh path.
        protected string GehPath { get; }

        //IPC id for this collect.
        protected string IpcId { get; }

        //this is only used if a Db is Encrypted to encrypt some data/
        protected EncryptionKey EncryptionKey { get; }

        /// <summary>
        /// Each derived class must declare its exceptions type to set save in the exceptions database table.
        /// </summary>
        protected abstract SepAgentException.Enums.ExceptionType ExceptionType { get; }

        /// <summary>
        /// GehPath is the root that GetGehNames and GetGehValues join with DirName. EncryptionKey
        /// is what derived types use to encrypt their own fields.
        /// </summary>
        protected CreateExceptions(Exceptions exceptions, EncryptionKey encryptionKey, string gehPath, string ipcId)
        {
            Exceptions = exceptions;
            EncryptionKey = encryptionKey;
            this.GehPath = gehPath;
            this.IpcId = ipcId;
        }

        internal abstract void Add();

        /// <summary>
        /// Derived types may override this. It only changes the Sonar label, which reads All Scans
        /// instead of SONAR when true.
        /// </summary>
        protected virtual bool IsFileHash => false;

        protected List<string> GetGehNames()
        {
            try
            {
                var ccNames = SepLib.GetCcNames(GehPath + "\\" + DirName);
                // A null or error result yields an empty list rather than null, so callers can
                // loop without checks and simply add nothing.
                if (ccNames == null || ccNames.IsError)
                {
                    return new List<string>();
                }

                return ccNames.Names;
            }
            catch (Exception ex)
            {
                // The failure is logged to the Exceptions command's database, and collection
                // continues with no entries.
                ex.LogDatabase(Exceptions);
                return new List<string>();
            }
        }
        protected List<CcValueDto> GetGehValues(string name)
        {
            try
            {
                // The entry path is one level below the path in GetGehNames, with the entry name
                // appended: GehPath\DirName\name.
                var ccValues = SepLib.GetCcValues(GehPath + "\\" + DirName + "\\" + name);
                // An empty list is allowed downstream because every lookup then falls back to its
                // default. Owner becomes "Unknown value: " followed by nothing, and protection
                // technology and both actions become UnknownValue.
                if (ccValues == null || ccValues.IsError)
                {
                    return new List<CcValueDto>();
                }

                return ccValues.CcValues;
            }
            catch (Exception ex)
            {
                ex.LogDatabase(Exceptions);
                return new List<CcValueDto>();
            }
        }

        protected SepAgentExceptionCache CreateSepAgentException(List<CcValueDto> values)
        {
            // Exception holds the derived type's ExceptionType name. The other fields hold enum
            // names produced from the raw codes, not the codes themselves.
            var cache = new SepAgentExceptionCache
            {
                Exception = ExceptionType.ToString(),
                Owner = GetOwner(values),
                ProtectionTechnology = GetProtectionTechnology(values),
                FirstAction = GetAction(values, "FirstAction"),
                SecondAction = GetAction(values, "SecondAction")
            };

            // The labels are filled in a second step from the cache's typed
            // ProtectionTechnologyType, FirstActionType and SecondActionType properties, after the
            // initializer has set the string fields.
            cache.ProtectionTechnologyStr = GetProtectionTechnologyStr(cache.ProtectionTechnologyType);
            cache.FirstActionStr = GetActionStr(cache.FirstActionType);
            cache.SecondActionStr = GetActionStr(cache.SecondActionType);

            return cache;
        }

        protected CcValueDto GetCcValueDto(List<CcValueDto> values, string nameOfValue)
        {
            // List.Find returns the first entry with this exact, case-sensitive name, or null when
            // there is none, so with duplicate names the first one wins.
            return values.Find(p => p.Name == nameOfValue);
        }

        /// <summary>
        /// Uses the same first-match lookup but returns ValueStr, or ifValueNull (empty by default)
        /// when the name is absent. A present entry whose ValueStr is null still returns null.
        /// </summary>
        protected string GetCcValueStr(List<CcValueDto> values, string nameOfValue, string ifValueNull = "")
        {
            var v = values.Find(p => p.Name == nameOfValue);
            if (v != null)
            {
                return v.ValueStr;
            }
            return ifValueNull;
        }

        protected void AddView(string path, Type modelType, List<DbColumn> additionalColumns)
        {
            // CreateCommonColumns builds a new list on every call, so appending the derived type's
            // columns never alters another view's columns. The common columns always come first.
            var columns = CreateCommonColumns();
            if (additionalColumns != null)
            {
                columns.AddRange(additionalColumns);
            }

            var viewGrid = new ViewDbDataGrid(path)
            {
                HasEncryptedColumns = true
            };

            viewGrid.DbQuery = new DbRealmQuery(modelType) { Columns = columns }; ;
            this.Exceptions.Enqueue(viewGrid.AsSdView(this.Exceptions.SdCmdId));
        }

        private string GetOwner(List<CcValueDto> values)
        {
            var value = GetCcValueStr(values, "Owner");
            // Owner code 3 maps to System and 4 to User. Anything else, including a missing value,
            // keeps the raw text, so 7 becomes "Unknown value: 7".
            switch (value)
            {
                case "3":
                    return SepAgentException.Enums.OwnerType.System.ToString();
                case "4":
                    return SepAgentException.Enums.OwnerType.User.ToString();
                default:
                    return "Unknown value: " + value;
            }
        }

        private string GetProtectionTechnology(List<CcValueDto> values)
        {
            var value = GetCcValueStr(values, "ProtectionTechnology");
            // Codes 1 to 4 map to the four known technologies, so 2 gives Sonar, while a missing
            // or other code gives UnknownValue.
            switch (value)
            {
                case "1":
                    return SepAgentException.Enums.ProtectionTechnologyType.SecurityRiskScans.ToString();
                case "2":
                    return SepAgentException.Enums.ProtectionTechnologyType.Sonar.ToString();
                case "3":
                    return SepAgentException.Enums.ProtectionTechnologyType.TamperProtection.ToString();
                case "4":
                    return SepAgentException.Enums.ProtectionTechnologyType.DnsHostFileChange.ToString();
                default:
                    return SepAgentException.Enums.ProtectionTechnologyType.UnknownValue.ToString();
            }
        }

        private string GetProtectionTechnologyStr(SepAgentException.Enums.ProtectionTechnologyType value)
        {
            // These are the labels shown in the view, unlike the stored enum names; only the Sonar
            // label depends on IsFileHash.
            switch (value)
            {
                case SepAgentException.Enums.ProtectionTechnologyType.DnsHostFileChange:
                    return "DNS or Host File Change";
                case SepAgentException.Enums.ProtectionTechnologyType.Sonar:
                    return IsFileHash ? "All Scans" : "SONAR";
                case SepAgentException.Enums.ProtectionTechnologyType.SecurityRiskScans:
                    return "Security Risk Scans";
                case SepAgentException.Enums.ProtectionTechnologyType.TamperProtection:
                    return "Tamper Protection";
                default:
                    return "Unknown";
            }
        }

        private string GetAction(List<CcValueDto> values, string action)
        {
            var value = GetCcValueStr(values, action);
            // The action argument is the value name, FirstAction or SecondAction, so both actions
            // share this mapping. Here only 4 (LogOnly) and 17 (Ignore) are recognised.
            switch (value)
            {
                case "4":
                    return SepAgentException.Enums.ActionType.LogOnly.ToString();
                case "17":
                    return SepAgentException.Enums.ActionType.Ignore.ToString();
                default:
                    return SepAgentException.Enums.ActionType.UnknownValue.ToString();
            }
        }

        private string GetActionStr(SepAgentException.Enums.ActionType value)
        {
            // Any action type without a case here, such as UnknownValue, shows as Unknown.
            switch (value)
            {
                case SepAgentException.Enums.ActionType.Block:
                    return "Block";
                case SepAgentException.Enums.ActionType.Ignore:
                    return "Ignore";
                case SepAgentException.Enums.ActionType.LogOnly:
                    return "Log only";
                case SepAgentException.Enums.ActionType.Prompt:
                    return "Prompt";
                case SepAgentException.Enums.ActionType.Remove:
                    return "Remove";
                case SepAgentException.Enums.ActionType.Quarantine:
                    return "Quarantine";
                case SepAgentException.Enums.ActionType.Terminate:
                    return "Terminate";
                default:
                    return "Unknown";
            }
        }

        private List<DbColumn> CreateCommonColumns()
        {
            // These columns are shared by every exception view. The three Str columns show the
            // labels computed in CreateSepAgentException rather than the stored enum names.
            return new List<DbColumn>()
            {
                new DbColumn("Owner"),
                new DbColumn("ProtectionTechnologyStr",         "Protection Technology", true),
                new DbColumn("FirstActionStr",                  "First Action", true),
                new DbColumn("SecondActionStr",                 "Second Action", true)
            };
        }
    }
}
