/*
 * Helpers for the Sep collectors: pass-through reads of Cc settings, the registry SOFTWARE root
 * for the native or WOW6432Node view, and a reader that parses a mapped properties file into
 * key/value pairs. The reader looks up the file path by name in the database's SdMaps. It returns
 * an empty dictionary when that map is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Diag.Database;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep
{
    internal static class SepLib
    {
        // The Cc settings reads of Agent.Collect.CPlusLib.SepLib, reached under this name by the Sep collectors.
        internal static IEnumerable<Agent.Collect.CPlusLib.Cc.CcPathDto> GetAllCcPaths() => Agent.Collect.CPlusLib.SepLib.GetAllCcPaths();
        internal static Agent.Collect.CPlusLib.Cc.CcValueDto GetCcValue(string path, string name, Agent.Collect.CPlusLib.Cc.CcDtoHelper.CcValueType ccValueType, bool isCurrentValue = false)
            => Agent.Collect.CPlusLib.SepLib.GetCcValue(path, name, ccValueType, isCurrentValue);
        internal static Agent.Collect.CPlusLib.Cc.CcValuesDto GetCcValues(string path) => Agent.Collect.CPlusLib.SepLib.GetCcValues(path);
        internal static Agent.Collect.CPlusLib.Cc.CcNamesDto GetCcNames(string path) => Agent.Collect.CPlusLib.SepLib.GetCcNames(path);

        /// <summary>
        /// The returned root ends in a backslash, so callers append subkey paths to it directly.
        /// </summary>
        internal static string GetHkeySoftware(bool isWow6432Node)
        {
            if (!isWow6432Node)
            {
                return @"HKEY_LOCAL_MACHINE\SOFTWARE\";
            }
            else
            {
                return @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\";
            }
        }

        internal static Dictionary<string, string> GetConfProperties(UserData userData)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            string mapName = "SepConsole.File.ConfProperties";
            if (!((IDatabaseSystem)userData.DbConfig).DbData.SdMaps.TryFind(mapName, out var sdMap))
            {
                return properties;
            }
            try
            {
                foreach (string line in File.ReadLines(sdMap.Value))
                {
                    if (!line.Trim().StartsWith("#"))
                    {
                        // The line is split at the first '=' only, so values may contain '='.
                        // Lines without '=' are skipped. Spaces around '=' stay part of the key
                        // and the value.
                        String[] keyValue = line.Trim().Split(new[] { '=' }, 2);
                        if (keyValue.Length == 2)
                        {
                            // Add throws on a duplicate key. The catch then logs the error and
                            // returns the pairs read up to that point, which it also does for a
                            // failed file read.
                            properties.Add(keyValue[0], keyValue[1]);
                        }
                    }
                }

                return properties;
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e); 
                return properties;
            }
        }
    }
}
