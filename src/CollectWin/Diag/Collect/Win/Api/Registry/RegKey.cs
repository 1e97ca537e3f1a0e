using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Diag.Database.Models.Win;
using Diag.Lib;
using Microsoft.Win32;
using PlatformId = Diag.SdOs.PlatformId;

namespace Diag.Collect.Win.Api.Registry
{
    /// <summary>
    /// A registry key read through Microsoft.Win32.RegistryKey in the view the OsRedirection asks
    /// for: Native reads the 64-bit view, Wow64 the 32-bit (redirected) view, Both tries the 64-bit
    /// view and then the 32-bit one, no flag reads the process's own view.
    /// Opening a key that is not there is not an error: IsValid and IsPresent are then false and
    /// ErrorCode says why.
    /// </summary>
    public class RegKey : IDisposable
    {
        private RegistryKey _key;
        private readonly bool _isWritable;

        public RegKey(OsRedirection osRedirection, string path, bool isWritable = false)
            : this(osRedirection, CurrentPlatformId, path, isWritable)
        {
        }

        public RegKey(OsRedirection osRedirection, PlatformId platformId, string path, bool isWritable = false)
        {
            OsRedirection = osRedirection;
            PlatformId = platformId;
            Path = path?.RemoveEndingSlash() ?? string.Empty;
            _isWritable = isWritable;
        }

        /// <summary>The platform of the machine this process runs on.</summary>
        internal static PlatformId CurrentPlatformId =>
            Environment.Is64BitOperatingSystem ? PlatformId.Win64 : PlatformId.Win32;

        public OsRedirection OsRedirection { get; }

        public PlatformId PlatformId { get; }

        /// <summary>The full path with hive, e.g. HKEY_LOCAL_MACHINE\SOFTWARE\Vendor.</summary>
        public string Path { get; }

        /// <summary>The last part of the path.</summary>
        public string KeyName
        {
            get
            {
                var pos = Path.LastIndexOf('\\');
                return pos == -1 ? Path : Path.Substring(pos + 1);
            }
        }

        /// <summary>The path as the database stores it (lowercased, the 32-bit node inserted for a redirected view).</summary>
        public string DbPath => WinRegKey.GetDbPath(PlatformId, OsRedirection, Path);

        public string Id => DbPath.Sha256Id(true);

        public bool IsValid => _key != null;

        public bool IsPresent { get; set; }

        public string ErrorCode { get; set; }

        public int ErrorCodeI { get; set; }

        /// <summary>Last write time of the open key; null when the key is not open.</summary>
        public RegKeyInfo RegKeyInfo => _key == null ? null : RegKeyInfo.Read(_key);

        /// <summary>The underlying key, null when not open.</summary>
        public RegistryKey Key => _key;

        public static RegKey Open(OsRedirection osRedirection, string path, bool isWritable = false)
        {
            return new RegKey(osRedirection, path, isWritable).Open();
        }

        public static RegKey Open(OsRedirection osRedirection, PlatformId platformId, string path)
        {
            return new RegKey(osRedirection, platformId, path).Open();
        }

        /// <summary>
        /// Opens the key. A missing key leaves it invalid; other failures (access denied) throw.
        /// </summary>
        public RegKey Open()
        {
            Close();
            var (hive, subPath) = RegKeyHive.SplitToHiveAndPath(Path);
            if (hive == null)
                throw new ArgumentException("No registry key path given");

            var registryHive = RegKeyHive.ToHive(hive);

            foreach (var view in Views(OsRedirection))
            {
                var baseKey = RegistryKey.OpenBaseKey(registryHive, view);
                if (subPath.IsNullOrEmpty())
                {
                    _key = baseKey;
                    break;
                }

                try
                {
                    _key = baseKey.OpenSubKey(subPath, _isWritable);
                }
                finally
                {
                    baseKey.Dispose();
                }

                if (_key != null)
                    break;
            }

            IsPresent = _key != null;
            if (_key == null)
            {
                ErrorCode = "Registry Key is not present";
                ErrorCodeI = 2;
            }
            else
            {
                ErrorCode = null;
                ErrorCodeI = 0;
            }

            return this;
        }

        /// <summary>Opens the key; false when it is missing or cannot be opened.</summary>
        public bool TryOpen()
        {
            try
            {
                return Open().IsValid;
            }
            catch (Exception e)
            {
                IsPresent = true;
                ErrorCode = e.Message;
                ErrorCodeI = e.HResult;
                return false;
            }
        }

        /// <summary>The views to try, in order, for a redirection.</summary>
        internal static IEnumerable<RegistryView> Views(OsRedirection osRedirection)
        {
            if (osRedirection.HasFlag(OsRedirection.Native))
                yield return RegistryView.Registry64;
            if (osRedirection.HasFlag(OsRedirection.Wow64))
                yield return RegistryView.Registry32;
            if (!osRedirection.HasFlag(OsRedirection.Native) && !osRedirection.HasFlag(OsRedirection.Wow64))
                yield return RegistryView.Default;
        }

        public RegKey OpenSubKey(string name, bool isWritable)
        {
            return new RegKey(OsRedirection, PlatformId, Path + @"\" + name, isWritable).Open();
        }

        public string[] GetSubKeyNames() => _key?.GetSubKeyNames() ?? Array.Empty<string>();

        public string[] GetValueNames() => _key?.GetValueNames() ?? Array.Empty<string>();

        /// <summary>Each subkey, opened in the same view; a subkey that cannot be opened comes back null.</summary>
        public IEnumerable<RegKey> GetSubKeys()
        {
            foreach (var name in GetSubKeyNames())
            {
                RegKey subKey;
                try
                {
                    subKey = OpenSubKey(name, _isWritable);
                }
                catch (Exception)
                {
                    subKey = null;
                }

                if (subKey != null && !subKey.IsValid)
                {
                    subKey.Dispose();
                    subKey = null;
                }

                yield return subKey;
            }
        }

        public RegistryValueKind GetValueKind(string name) => _key?.GetValueKind(name) ?? RegistryValueKind.Unknown;

        /// <summary>The value, with an expandable string expanded; null when the value is missing.</summary>
        public RegValue GetValue(string name) => GetValue(name, RegistryValueOptions.None);

        /// <summary>
        /// The value; null when it or the key is missing. With DoNotExpandEnvironmentNames an
        /// expandable string keeps its %VAR% text (its ExpandedValue is still expanded).
        /// </summary>
        public RegValue GetValue(string name, RegistryValueOptions options) => ReadValue(_key, name, options);

        /// <summary>
        /// The value of an open key; null when it or the key is missing. RegKeyWriter reads through
        /// it too.
        /// </summary>
        internal static RegValue ReadValue(RegistryKey key, string name, RegistryValueOptions options)
        {
            if (key == null)
                return null;

            var raw = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            if (raw == null)
                return null;

            var kind = key.GetValueKind(name);
            if (kind == RegistryValueKind.ExpandString)
            {
                var expanded = key.GetValue(name, null, RegistryValueOptions.None) as string;
                return options.HasFlag(RegistryValueOptions.DoNotExpandEnvironmentNames)
                    ? RegValue.Create(name, kind, raw, expanded)
                    : RegValue.Create(name, kind, expanded ?? raw, expanded);
            }

            return RegValue.Create(name, kind, raw);
        }

        public IEnumerable<RegValue> GetValues() => GetValues(RegistryValueOptions.None);

        public IEnumerable<RegValue> GetValues(RegistryValueOptions options)
        {
            return GetValueNames().Select(name => GetValue(name, options)).Where(value => value != null).ToList();
        }

        public string GetValueAsString(string name) => GetValueAsString(name, null);

        /// <summary>The value's text, or <paramref name="defaultValue"/> when it is missing.</summary>
        public string GetValueAsString(string name, string defaultValue)
        {
            return GetValue(name)?.StringValue ?? defaultValue;
        }

        public bool GetValueAsBool(string name, bool defaultValue)
        {
            var value = GetValue(name);
            return value == null ? defaultValue : value.BoolValue;
        }

        public int GetValueAsInt(string name, int defaultValue = 0)
        {
            var value = GetValue(name);
            if (value == null)
                return defaultValue;
            return value.TryParse(out int result) ? result : defaultValue;
        }

        /// <summary>The path less its last part; empty for a hive alone.</summary>
        public static string GetParentPath(string path)
        {
            if (path.IsNullOrEmpty())
                return string.Empty;
            var trimmed = path.RemoveEndingSlash();
            var pos = trimmed.LastIndexOf('\\');
            return pos == -1 ? string.Empty : trimmed.Substring(0, pos);
        }

        public void Close()
        {
            _key?.Dispose();
            _key = null;
        }

        public void Dispose()
        {
            Close();
        }

        public override string ToString() => Path;
    }

    /// <summary>What RegQueryInfoKey tells about an open key.</summary>
    public class RegKeyInfo
    {
        public DateTimeOffset LastModified { get; private set; }

        internal static RegKeyInfo Read(RegistryKey key)
        {
            var info = new RegKeyInfo { LastModified = DateTimeOffset.MinValue };
            if (!OperatingSystem.IsWindows())
                return info;

            var result = RegQueryInfoKey(key.Handle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero,
                IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, out long fileTime);
            if (result == 0)
                info.LastModified = DateTimeOffset.FromFileTime(fileTime);
            return info;
        }

        [DllImport("advapi32.dll", EntryPoint = "RegQueryInfoKeyW", CharSet = CharSet.Unicode)]
        private static extern int RegQueryInfoKey(Microsoft.Win32.SafeHandles.SafeRegistryHandle hKey, IntPtr lpClass,
            IntPtr lpcchClass, IntPtr lpReserved, IntPtr lpcSubKeys, IntPtr lpcbMaxSubKeyLen, IntPtr lpcbMaxClassLen,
            IntPtr lpcValues, IntPtr lpcbMaxValueNameLen, IntPtr lpcbMaxValueLen, IntPtr lpcbSecurityDescriptor,
            out long lpftLastWriteTime);
    }

    /// <summary>Small checks on registry keys.</summary>
    public static class Lib
    {
        /// <summary>True when there is no key or it is not open.</summary>
        public static bool IsNull(RegKey regKey) => regKey == null || !regKey.IsValid;
    }
}
