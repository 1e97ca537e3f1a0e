using System;
using Diag.Database.Models.Win;
using Diag.Lib;
using Microsoft.Win32;

namespace Diag.Collect.Win.Api.Registry
{
    /// <summary>
    /// A registry key opened for writing, created when missing, in the view the OsRedirection asks
    /// for (see RegKey; for Both the 64-bit view is written).
    /// </summary>
    public class RegKeyWriter : IDisposable
    {
        private RegistryKey _key;

        private RegKeyWriter(OsRedirection osRedirection, string path)
        {
            OsRedirection = osRedirection;
            Path = path?.RemoveEndingSlash() ?? string.Empty;
        }

        public OsRedirection OsRedirection { get; }

        public string Path { get; }

        public bool IsValid => _key != null;

        /// <summary>Opens or creates the key; null when it cannot be written.</summary>
        public static RegKeyWriter Create(OsRedirection osRedirection, string path)
        {
            var writer = new RegKeyWriter(osRedirection, path);
            return writer.TryOpen() ? writer : null;
        }

        /// <summary>Opens (creating when missing) the key for writing; false when that fails.</summary>
        public bool TryOpen()
        {
            if (_key != null)
                return true;

            try
            {
                var (hive, subPath) = RegKeyHive.SplitToHiveAndPath(Path);
                if (hive == null)
                    return false;

                using (var baseKey = RegistryKey.OpenBaseKey(RegKeyHive.ToHive(hive), View(OsRedirection)))
                {
                    _key = subPath.IsNullOrEmpty()
                        ? baseKey.OpenSubKey(string.Empty, true)
                        : baseKey.CreateSubKey(subPath, true);
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                _key = null;
            }

            return _key != null;
        }

        private static RegistryView View(OsRedirection osRedirection)
        {
            foreach (var view in RegKey.Views(osRedirection))
                return view;
            return RegistryView.Default;
        }

        public string[] GetSubKeyNames() => _key?.GetSubKeyNames() ?? Array.Empty<string>();

        public RegValue GetValue(string name, RegistryValueOptions options) => RegKey.ReadValue(_key, name, options);

        public void SetValue(string name, object value)
        {
            switch (value)
            {
                case RegValue regValue:
                    SetValue(regValue);
                    break;
                case long l:
                    _key.SetValue(name, l, RegistryValueKind.QWord);
                    break;
                case ulong ul:
                    _key.SetValue(name, unchecked((long) ul), RegistryValueKind.QWord);
                    break;
                case uint ui:
                    _key.SetValue(name, unchecked((int) ui), RegistryValueKind.DWord);
                    break;
                default:
                    _key.SetValue(name, value);
                    break;
            }
        }

        public void SetValue(string name, object value, RegistryValueKind kind)
        {
            _key.SetValue(name, value, kind);
        }

        /// <summary>Writes the value under its own name with its own kind.</summary>
        public void SetValue(RegValue value)
        {
            _key.SetValue(value.Name, value.GetValue(), value.RegistryValueKind);
        }

        /// <summary>Deletes the value; a missing value is not an error.</summary>
        public void DeleteValue(string name)
        {
            _key.DeleteValue(name, false);
        }

        public void Dispose()
        {
            _key?.Dispose();
            _key = null;
        }
    }
}
