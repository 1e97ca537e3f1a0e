using System;
using System.IO;
using System.Text;
using Diag.Lib;
using Diag.Database.Models.Win;

using Microsoft.Win32;

namespace Diag.Collect.Win.Api.Registry
{
    /// <summary>
    /// Extension methods that turn RegKey data into cached Realm records.
    /// </summary>
    static class
    ToRealmObject
    {
        /// <summary>
        /// Converts this <see cref="RegKey"/> instance to a <see cref="WinRegKeyCache"/> for database use
        /// </summary>
        /// <param name="regKey">This instance</param>
        /// <param name="platformId">The ID of the platform on which this data was collected</param>
        internal static WinRegKeyCache
        Convert(this RegKey regKey, SdOs.PlatformId platformId)
        {
            var win_key = new WinRegKeyCache
            {
                Id = regKey.Id,
                Name = Path.GetFileName(regKey.DbPath).ToLowerInvariant (),
                Path = regKey.DbPath,
                OsRedirection = regKey.OsRedirection.ToString(),
                IsPresent = regKey.IsPresent,
                ErrorI = regKey.ErrorCodeI,
                Error = regKey.ErrorCode,
                LastModified = regKey.RegKeyInfo?.LastModified ?? DateTimeOffset.MinValue,
            };

            // The parent id is the SHA-256 id of the parent's database path, so it matches the id
            // a parent record built the same way would get.
            var parent_name = WinRegKey.GetParentDbPath(platformId, regKey.OsRedirection, regKey.DbPath);

            win_key.ParentId = parent_name.Sha256Id(true);

            return (win_key);
        }

        /// <summary>
        /// Converts one of the Values under this <see cref="RegKey"/> to a <see cref="WinRegValueCache"/> instance
        /// for database use
        /// </summary>
        /// <param name="regKey">The <see cref="RegKey"/> instance that is the parent of the value</param>
        /// <param name="platformId">The ID of the platform on which the data was collected</param>
        /// <param name="name">The name of the value (as it appears in the Registry)</param>
        internal static WinRegValueCache
        Convert (this RegKey regKey, SdOs.PlatformId platformId, string name)
        {
            // The value id comes from the key path plus the value name; the case of the name only
            // reaches this path, while the stored Name is lowercased.
            var db_name = WinRegKey.GetDbPath(platformId, regKey.OsRedirection, regKey.DbPath + "\\" + name);

            var win_value = new WinRegValueCache
            {
                Id      = db_name.Sha256Id(true),
                KeyId   = regKey.Id,
                Name    = name.ToLowerInvariant (),
            };

            // A missing or failed key gives each of its values the same presence and error, with
            // no registry read.
            if (regKey.IsPresent == false)
            {
                win_value.IsPresent = regKey.IsPresent;
                win_value.Error = regKey.ErrorCode;
                win_value.ErrorI = regKey.ErrorCodeI;

                return (win_value);
            }

            try
            {
                // Reads without expanding so the stored Value keeps the raw %VAR% text.
                var reg_val = regKey.GetValue(name, RegistryValueOptions.DoNotExpandEnvironmentNames);
                if (reg_val == null)
                {
                    win_value.Error = "Registry Value is not present";
                    // 2 is set as ErrorI when the value is absent.
                    win_value.ErrorI = 2;
                    return (win_value);
                }                                

                var kind = regKey.GetValueKind(name);
                win_value.Type = kind.ToString ();

                // A second, expanded read is done only for ExpandString, which is the only kind
                // that fills Expanded.
                RegValue xreg_val = (kind == RegistryValueKind.ExpandString)
                    ? regKey.GetValue(name, RegistryValueOptions.None)
                    : null;

                win_value.IsPresent = true;

                switch (kind)
                {
                    case RegistryValueKind.String:
                    case RegistryValueKind.DWord:
                    case RegistryValueKind.QWord:
                        win_value.Value = reg_val.ToString();
                        break;

                    case RegistryValueKind.ExpandString:
                        win_value.Value = reg_val.ToString();
                        win_value.Expanded = (xreg_val != null) ? xreg_val.ToString() : null;
                        break;

                    case RegistryValueKind.Binary:
                        win_value.Value = Binary(reg_val);
                        break;

                    case RegistryValueKind.MultiString:
                        win_value.Value = MultiString(reg_val.Data);
                        // Expanded is filled from Binary, which returns an empty string for
                        // anything other than a RegBinary.
                        win_value.Expanded = Binary(reg_val);
                        break;

                    case RegistryValueKind.Unknown:
                        break;
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write (e);
                win_value.Error = e.Message;
                win_value.ErrorI = e.HResult;
            }

            return (win_value);
        }

        /// <summary>
        /// Returns the hex-string representation of the binary registry value
        /// </summary>
        /// <param name="binary">The Binary value</param>
        private static string
        Binary(RegValue binary)
        {
            var binval = binary as RegBinary;

            if (binval == null || binval.BinaryValue.Length == 0)
                return (String.Empty);

            // Bytes are written as spaced hex pairs, e.g. {0x0A, 0xFF} gives "0A FF".
            return BitConverter.ToString (binval.BinaryValue).Replace ("-", " ");
        }

        /// <summary>
        /// Returns the first string of a registry MultiString value
        /// </summary>
        /// <param name="binary">The MultiString value</param>
        internal static string
        MultiString(object binary)
        {
            var byte_arr = binary as Byte[];

            if (byte_arr == null || byte_arr.Length == 0)
                return (String.Empty);

            var values = new System.Collections.Generic.List<string>();

            int pos = 0;
            int next_pos = 0;

            var uni = new UnicodeEncoding();

            while (pos < byte_arr.Length - 1)
            {
                next_pos = pos;

                for (next_pos = pos; next_pos < byte_arr.Length - 1; next_pos += 2)
                    if (byte_arr[next_pos] == 0 && byte_arr[next_pos + 1] == 0)
                        break;

                if (next_pos == pos)
                {   // Extra NUL-NUL means end of list, but only if it's the last NUL-NUL
                    if (next_pos + 2 == byte_arr.Length)
                    {
                        break;
                    }
                    else
                    {
                        // otherwise it's an empty string entry
                        values.Add(String.Empty);
                        pos = next_pos + 2;
                        continue;
                    }
                }

                values.Add (uni.GetString (byte_arr, pos, next_pos - pos));
                pos = next_pos + 2;
            }
            // Only the first entry is returned; a list that starts with an empty entry gives "".
            return (values.Count == 0 ? String.Empty : values[0]);
        }
    }
}
