/*
 * Registry helpers and two collectors that queue registry keys and values for the database.
 * RegKeyHive splits a full path into hive and remainder and maps hive names to RegistryHive and
 * back. RegKeyStatic wraps RegKey and RegKeyWriter in Try-style reads, writes, deletes and
 * presence checks that report failure as false. CollectRegKeyAndValue queues each ancestor key of
 * a requested value and then the value, keeping an ID set so repeated calls skip work already
 * done. CollectRegKeysAndValues queues a key's parent chain, the key itself, optionally its
 * subkeys recursively, and then either the listed values or all of them. Both collectors run for
 * the redirected view on Win64 and for the native view as the flags request, then merge the two
 * statuses.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Script;
using static Diag.SdOs;
using Microsoft.Win32;
using static Diag.Lib.ExtensionMethods;

namespace Diag.Collect.Win.Api.Registry
{
    internal static class RegKeyHive
    {
        internal static string GetHivePart(string path) => SplitToHiveAndPath(path).hive;

        internal static string GetPathPart(string path) => SplitToHiveAndPath(path).path;

        /// <summary>
        /// Splits at the first backslash: "HKEY_USERS\S\Software" gives ("HKEY_USERS",
        /// "S\Software"), "HKEY_USERS" gives ("HKEY_USERS", ""), and null or empty gives (null,
        /// null).
        /// </summary>
        internal static (string hive, string path) SplitToHiveAndPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return (null, null);
            var pos = path.IndexOf(@"\", StringComparison.Ordinal);
            return pos != -1
                ? (path.Substring(0, pos), path.Substring(pos + 1))
                : (path, string.Empty);
        }

        /// <summary>
        /// Matches the full hive names without regard to case; abbreviations and any other text
        /// throw ArgumentException, and a null hive throws NullReferenceException from
        /// ToLowerInvariant.
        /// </summary>
        internal static RegistryHive ToHive(string hive)
        {
            switch (hive.ToLowerInvariant())
            {
                case ("hkey_classes_root"):
                    return RegistryHive.ClassesRoot;
                case ("hkey_current_user"):
                    return RegistryHive.CurrentUser;
                case ("hkey_local_machine"):
                    return RegistryHive.LocalMachine;
                case ("hkey_users"):
                    return RegistryHive.Users;
                case ("hkey_current_config"):
                    return RegistryHive.CurrentConfig;
                default: 
                    throw new ArgumentException("Unknown RegistryHive: " + hive);
            }
        }

        /// <summary>
        /// Returns lower-case names, including one for PerformanceData, which ToHive does not
        /// accept back; unmatched values return descriptive text instead of throwing.
        /// </summary>
        internal static string ConvertRegistryHiveAsStr(RegistryHive registryHive)
        {
            switch (registryHive)
            {
                case RegistryHive.ClassesRoot:
                    return "hkey_classes_root";
                case RegistryHive.CurrentConfig:
                    return "hkey_current_config";
                case RegistryHive.CurrentUser:
                    return "hkey_current_user";
                case RegistryHive.LocalMachine:
                    return "hkey_local_machine";
                case RegistryHive.PerformanceData:
                    return "hkey_performance_data";
                case RegistryHive.Users:
                    return "hkey_users";
                default:
                    return $"Unknown hive: {registryHive}";
            }
        }
    }

    public static class RegKeyStatic
    {
        /// <summary>
        /// Returns false when the key cannot be opened or the value is missing; on success the
        /// opened key is disposed before returning.
        /// </summary>
        public static bool TryGetValue(string fullPath, string valueName, OsRedirection osRedirection, out RegValue value)
        {
            RegKey key;
            if (!TryOpen(fullPath, osRedirection, out key))
            {
                value = null;
                return false;
            }
            using (key)
            {
                var valueTmp = key.GetValue(valueName);
                if (valueTmp == null)
                {
                    value = null;
                    return false;
                }
                value = valueTmp;
                return true;
            }
        }

        /// <summary>
        /// On success the caller owns the returned RegKey and must dispose it; on failure key is
        /// null.
        /// </summary>
        public static bool TryOpen(string fullPath, OsRedirection osRedirection, out RegKey key)
        {
            var regKey = new RegKey(osRedirection, fullPath);
            if (regKey.TryOpen() == false)
            {
                key = null;
                return false;
            }
            key = regKey;
            return true;
        }

        /// <summary>
        /// A null writer from RegKeyWriter.Create, or any exception from SetValue, is reported as
        /// false; the writer is disposed either way.
        /// </summary>
        public static bool TrySetValue(string fullPath, RegValue value, OsRedirection osRedirection)
        {
            var regKeyWriter = RegKeyWriter.Create(osRedirection, fullPath);
            if (regKeyWriter == null)
                return false;
            using (regKeyWriter)
            {
                try
                {
                    regKeyWriter.SetValue(value.Name, value.GetValue());
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public static bool TryDeleteValue(string fullPath, string valueName, OsRedirection osRedirection)
        {
            var regKeyWriter = RegKeyWriter.Create(osRedirection, fullPath);
            if (regKeyWriter == null)
                return false;
            using (regKeyWriter)
            {
                try
                {
                    regKeyWriter.DeleteValue(valueName);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public static bool IsKeyPresent(string path, OsRedirection osRedirection)
        {
            var result = TryOpen(path, osRedirection, out RegKey key);
            key?.Dispose();
            return result;
        }
        
        /// <summary>
        /// Exceptions from reading the value are swallowed, so an unreadable value counts as
        /// absent.
        /// </summary>
        public static bool IsValuePresent(string path, string valueName, OsRedirection osRedirection)
        {
            var result = false;
            if (TryOpen(path, osRedirection, out RegKey key))
            {
                try
                {
                    result = key.GetValue(valueName) != null;
                }
                catch (Exception)
                {
                    //ignored
                }
            }
            key?.Dispose();
            return result;
        }   
    }

    public class CollectRegKeyAndValue
    {
        /// <summary>
        /// Used for cancellation checks in CollectKey, while the per-call message is what gets
        /// passed along with queued keys.
        /// </summary>
        private Message _message;
        private IDbQueue _dbQueue;
        public PlatformId OsPlatformId { get; }
        public bool IsNotPresentCollected { get; set; }
        /// <summary>
        /// Shared by every Collect call on this instance and holds both hashed key-prefix IDs and
        /// plain value paths; a failed TryAdd means the item was already handled.
        /// </summary>
        private ConcurrentDictionary<string, bool> _ids = new ConcurrentDictionary<string, bool>();
        
        public CollectRegKeyAndValue(PlatformId osPlatformId, Message message, IDbQueue dbQueue)
        {
            OsPlatformId = osPlatformId;
            _message = message;
            _dbQueue = dbQueue;
        }

        /// <summary>
        /// platformId only seeds the key-prefix hashes, while OsPlatformId selects database paths
        /// and opens keys. The redirected view runs only when the flags include Enabled and the OS
        /// is Win64; the native view runs when they include Disabled.
        /// </summary>
        public Status Collect(string key, string value, OsRedirection osRedirection, Message message,
            PlatformId platformId)
        {
            if (key.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(key));
            if (value.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(value));
            var resultX86 = Status.Skipped;
            var resultX64 = Status.Skipped;
            if (osRedirection.HasFlag(OsRedirection.Enabled) &&
                OsPlatformId.HasFlag(PlatformId.Win64))
            {
                resultX86 = CollectKeyValue(key, value, OsRedirection.Enabled, message, platformId);
            }
            if (osRedirection.HasFlag(OsRedirection.Disabled))
            {
                resultX64 = CollectKeyValue(key, value, OsRedirection.Disabled, message, platformId);
            }
            // With the helpers shown, each view yields only Skipped or Canceled, so the merge
            // returns Canceled if either view was canceled and Skipped otherwise.
            if (resultX86 == Status.Canceled || resultX64 == Status.Canceled)
                return Status.Canceled;
            if (resultX64 == resultX86)
                return resultX64;
            if (resultX64 == Status.Skipped)
                return resultX86;
            return resultX64;
        }

        /// <summary>
        /// The ancestors are queued before the value so the value's parent rows exist; a value ID
        /// seen before returns Skipped without reading the registry again.
        /// </summary>
        private Status CollectKeyValue(string key, string value, OsRedirection osRedirection, Message message, PlatformId platformId)
        {
            var dbPath = WinRegKey.GetDbPath(OsPlatformId, osRedirection, key);
            if (CollectKey(dbPath, message, platformId) == Status.Canceled)
                return Status.Canceled;
            // Joined with Path.Combine, so for example "A\B" and "Val" give "A\B\Val" as the
            // dedupe key.
            var valueId = Path.Combine(dbPath, value);
            if (!_ids.TryAdd(valueId, true))
                return Status.Skipped;
            return CollectValue(dbPath, value);
        }

        /// <summary>
        /// Walks the prefixes of dbPath ("A", "A\B", "A\B\C"), queuing each prefix not seen before
        /// and opening it with redirection disabled whatever the view. An ID is recorded before
        /// Open, so a prefix that fails is not retried. Only cancellation is caught here; other
        /// exceptions pass to the caller.
        /// </summary>
        private Status CollectKey(string dbPath, Message message, PlatformId platformId)
        {
            try
            {
                var parts = dbPath.Split('\\');
                var builder = new StringBuilder();
                foreach (var part in parts)
                {
                    _message.CheckCancellation();
                    if (builder.Length > 0)
                        builder.Append('\\');
                    builder.Append(part);
                    var keyId = builder.ToString().Sha256OsId(platformId);
                    if (!_ids.TryAdd(keyId, true))
                        continue;
                    using (var key = ((RegKey) new RegKey(OsRedirection.Disabled, OsPlatformId, builder.ToString()))
                        .Open())
                    {
                        var regKeyCache = ToRealmObject.Convert(key, OsPlatformId);
                        _dbQueue.Enqueue(regKeyCache, message);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                return Status.Canceled;
            }
            return Status.Skipped;
        }

        /// <summary>
        /// Returns Skipped in every case; absent values are queued only when IsNotPresentCollected
        /// is set, and any exception is swallowed.
        /// </summary>
        private Status CollectValue(string dbPath, string value)
        {
            try
            {
                using (var key = new RegKey(OsRedirection.Disabled, OsPlatformId, dbPath).Open())
                {
                    var cache = ToRealmObject.Convert(key, OsPlatformId, value);
                    if (cache.IsPresent || IsNotPresentCollected)
                        _dbQueue.Enqueue(cache);
                    return Status.Skipped;
                }
            }
            catch
            {
                return Status.Skipped;
            }
        }
    }
    
    public class CollectRegKeysAndValues
    {
        private PlatformId _osPlatformId;
        private Message _message;
        private DbWriteCmd _dbWrite;
        public string Key { get; set; }
        public OsRedirection OsRedirection { get; set; }
        public List<string> ValuesOnly { get; set; } = new List<string>();
        public bool IsSubKeysCollected { get; set; }
        public Status Status { get; private set; }
        public string StatusMessage { get; private set; }

        public CollectRegKeysAndValues(PlatformId osPlatformId, Message message, DbWriteCmd dbWrite)
        {
            _osPlatformId = osPlatformId;
            _message = message;
            _dbWrite = dbWrite;
        }

        /// <summary>
        /// Returns this so callers can read Status afterwards. The two views are merged as in
        /// CollectRegKeyAndValue. When neither merge branch applies, Status keeps its previous
        /// value, and on cancellation StatusMessage is left untouched.
        /// </summary>
        public CollectRegKeysAndValues Collect()
        {
            if (Key.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(Key));
            var resultX86 = Status.Skipped;
            var resultX64 = Status.Skipped;
            if (OsRedirection.HasFlag(OsRedirection.Enabled) &&
                _osPlatformId.HasFlag(PlatformId.Win64))
            {
                resultX86 = Collect(OsRedirection.Enabled);
            }
            if (OsRedirection.HasFlag(OsRedirection.Disabled))
            {
                resultX64 = Collect(OsRedirection.Disabled);
            }
            if (resultX86 == Status.Canceled || resultX64 == Status.Canceled)
            {
                Status = Status.Canceled;
                return this;
            }
            if (resultX64 == resultX86)
                Status = resultX64;
            else if (resultX64 == Status.Skipped)
                Status = resultX86;
            StatusMessage = string.Empty;
            return this;
        }

        /// <summary>
        /// The key itself is collected only when the parent walk did not report cancellation.
        /// </summary>
        private Status Collect(OsRedirection osRedirection)
        {
            var status = CollectParentPaths(osRedirection);
            if (status == Status.Skipped)
                status = Collect(Key, osRedirection);
            return status;
        }

        /// <summary>
        /// Queues every ancestor of the view's database path, root first, with no deduplication, so
        /// each call queues them again. If GetDbPath left Key unchanged, the requested redirection
        /// is used; otherwise the keys are opened natively. Non-cancel exceptions propagate to the
        /// caller.
        /// </summary>
        private Status CollectParentPaths(OsRedirection osRedirection)
        {
            var key = WinRegKey.GetDbPath(_osPlatformId, osRedirection, Key);
            var osRedirectionTmp = 
                Key == key ? osRedirection : OsRedirection.Disabled;
            var parentPath = RegKey.GetParentPath(key);
            if (parentPath.IsNullOrEmpty()) return Status.Skipped;
            try
            {
                var parts = parentPath.Split('\\');
                var builder = new StringBuilder();
                foreach (var part in parts)
                {
                    _message.CheckCancellation();
                    if (builder.Length > 0)
                        builder.Append('\\');
                    builder.Append(part);
                    using (var regKey = new RegKey(osRedirectionTmp, _osPlatformId, builder.ToString()).Open())
                    {
                        var regKeyCache = ToRealmObject.Convert(regKey, _osPlatformId);
                        _dbWrite.Enqueue(regKeyCache, _message);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                return Status.Canceled;
            }
            return Status.Skipped;
        }
        
        /// <summary>
        /// Recursive depth-first walk. The key row is queued first, then subkeys are walked (when
        /// enabled) before this key's values. Any exception other than cancellation is swallowed
        /// and reported as Skipped.
        /// </summary>
        private Status Collect(string keyPath, OsRedirection osRedirection)
        {
            try
            {
                using (var regKey = new RegKey(osRedirection, _osPlatformId, keyPath))
                {
                    try
                    {
                        // If opening fails, the key is still queued, flagged present, with the
                        // exception's HResult and message recorded on it.
                        regKey.Open();
                    }
                    catch (Exception e)
                    {
                        regKey.IsPresent = true;
                        regKey.ErrorCodeI = e.HResult;
                        regKey.ErrorCode = e.Message;
                    }
                    _dbWrite.Enqueue(ToRealmObject.Convert(regKey, _osPlatformId), _message);
                    // Nothing below an invalid key is visited.
                    if (!regKey.IsValid) return Status.Skipped;
                    if (IsSubKeysCollected)
                    {
                        foreach (var subKey in regKey.GetSubKeyNames())
                        {
                            _message.CheckCancellation();
                            // Cancellation from any depth is passed straight back up instead of
                            // continuing with siblings.
                            if (Collect($@"{keyPath}\" + subKey, osRedirection) == Status.Canceled)
                                return Status.Canceled;
                        }
                    }
                    // A non-empty ValuesOnly replaces enumeration: each listed name is converted
                    // whether or not it exists, and the full value list is never read.
                    if (ValuesOnly?.Count > 0)
                    {
                        foreach (var valueName in ValuesOnly)
                        {
                            _message.CheckCancellation();
                            _dbWrite.Enqueue(ToRealmObject.Convert(regKey, _osPlatformId, valueName), _message);
                        }
                        return Status.Skipped;
                    }
                    foreach (var valueName in regKey.GetValueNames())
                    {
                        _message.CheckCancellation();
                        _dbWrite.Enqueue(ToRealmObject.Convert(regKey, _osPlatformId, valueName), _message);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                return Status.Canceled;
            }
            catch (Exception)
            {
                //ignored
            }
            return Status.Skipped;
        }
    }
}
