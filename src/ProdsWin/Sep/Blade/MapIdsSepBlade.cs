/*
 * Registers folder map ids for the blade product. Add first maps the older product data folder
 * under the common application data folder. It then reads the APPDATA entry of the product's
 * PathExpansionMap registry key in the 64-bit view and maps its sef\SepSharedService subfolder as
 * the AvLog id. A missing key or value just skips that map.
 */
using System;
using System.IO;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using Diag.Database.Models.DalreLin;
using Microsoft.Win32;

namespace Diag.Collect.Products.Win.Sep.Blade;

internal class MapIdsSepBlade
{
    internal const string     AvLog = "SepBlade.Dir.AvLog";
    internal const string    SepData = "SepBlade.Dir.SepData";
    internal const string BaseView = "SepBlade.View.Base";

    internal static void Add(UserData userData, string baseRegKey)
    {
        try {
            // This runs inside the try, so an I/O error while probing the data folder also skips
            // the registry-based map.
            MapOldSepProgramDataDir(userData);
            using RegKey regKey = RegKey.Open(OsRedirection.Sys64, $@"{baseRegKey}\Common Client\PathExpansionMap");
            if (regKey is null) return;
            RegValue programData = regKey.GetValue("APPDATA") ;
            if (programData == null) return;
            // For example, an APPDATA value of "C:\ProgramData\P " trims to "C:\ProgramData\P" and
            // maps to "C:\ProgramData\P\sef\SepSharedService".
            string sepSharedService = Path.Combine(programData.StringValue.Trim(), @"sef\SepSharedService");
            userData.DbConfig!.Enqueue(new SdMapCache(AvLog, sepSharedService, $"ProdsWin.{nameof(MapIdsSepBlade)}"));
        } catch (Exception ex) {
            LogFile.Current.Write(ex);
        }
    }

    private static void MapOldSepProgramDataDir(UserData userData)
    {
        var sepDataRoot = Path.Combine(
            Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData),
            @"Alvovio\Alvovio Endpoint Protection"
        );
        if (!Directory.Exists(sepDataRoot)) 
            return;
        // DirName like: 14.2.7388.2000.10
        var dir = GetDirStartsWith(sepDataRoot, "14.");
        // A versioned folder starting with "14." wins, and the "CurrentVersion" folder is only the
        // fallback.
        if (dir.IsNullOrEmpty()) dir = GetDirStartsWith(sepDataRoot, "CurrentVersion");
        if (dir.IsNullOrEmpty()) return;
        var sepData = Path.Combine(dir, "Data");
        if (!Directory.Exists(sepData)) return;
        userData.DbConfig!.Enqueue(new SdMapCache(SepData, sepData, $"ProdsWin.{nameof(MapIdsSepBlade)}"));
    }

    private static string? GetDirStartsWith(string path, string startsWith)
    {
        // Returns the first match in enumeration order, so when several folders match, the pick
        // depends on the file system.
        foreach (var testDir in Directory.EnumerateDirectories(path))
            if (Path.GetFileName(testDir).StartsWith(startsWith))
                return testDir;
        return null;
    }
}
