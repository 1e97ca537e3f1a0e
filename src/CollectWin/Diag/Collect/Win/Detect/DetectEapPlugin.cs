/*
 * Detects an endpoint agent plug-in through the agent's registry tree. GetBaseRegKey finds the
 * agent's product subkey, and MatchMapValueName decides how the plug-in is recognised under its
 * Common Client\PathExpansionMap key. In Name mode a map value gives a folder, and the FileVersion
 * of Filename there is reported. In StartsWith mode any value name with the prefix makes the
 * agent's own ProductVersion the result. PathExpansionMap keeps the map key path from the last
 * attempt.
 */
using System;
using System.Diagnostics;
using System.IO;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using Diag.Lib;
using static Diag.SdOs;

namespace Diag.Collect.Win.Detect
{
  public class DetectEapPlugin : Product.DetectBy
  {
    /// <summary>
    /// Reads ProductVersion from the first subkey of the Enterprise Agent root that has one; only
    /// StartsWith matching uses it.
    /// </summary>
    private readonly RegFirstSubkeyValue _seaVersion = new RegFirstSubkeyValue
    {
      OsRedirection = OsRedirection.Standard32bitOr64bit,
      ValueName = "ProductVersion",
      Path = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Enterprise Agent"
    };

    public enum MatchType
    {
      Name,
      StartsWith
    }

    public string PathExpansionMap { get; private set; }

    public string MapValueName { get; set; }
    public MatchType MatchMapValueName { get; set; }
    public string Filename { get; set; }

    public override (bool Detected, string Version) IsDetected(UserData userData)
    {
      try
      {
        var basePath = GetBaseRegKey();
        if (basePath == null) return (false, null);

        switch (MatchMapValueName)
        {
          case MatchType.Name:
            return MatchName(basePath);
          case MatchType.StartsWith:
            return MatchStartsWith(basePath, userData.DbConfig.PlatformId);
        }

        return (false, null);
      }
      catch (Exception e)
      {
        LogFile.Current.Write(e);
        e.SendTelemetry();
        return (false, null);
      }
    }

    /// <summary>
    /// The Enterprise Agent root is tried first; the Endpoint Agent Platform root is tried only
    /// when that gives null.
    /// </summary>
    public static string GetBaseRegKey()
    {
      var path = GetBaseRegKey(
        "HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Enterprise Agent"
      );
      if (path != null) return path;
      return GetBaseRegKey(
        "HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\Alvovio Endpoint Agent Platform"
      );
    }

    private static string GetBaseRegKey(string path)
    {
      try
      {
        using (var regKey = RegKey.Open(OsRedirection.Standard32bitOr64bit, path))
        {
          if (regKey == null) return null;

          // The first subkey whose ProductName equals either agent name wins, and its full path
          // string is returned. Subkeys are closed on every branch before skipping or returning.
          // An unopenable root or an exception gives null.
          foreach (var regSubKey in regKey.GetSubKeys())
          {
            if (regSubKey == null) continue;

            var prodNameVal = regSubKey.GetValue("ProductName");
            if (prodNameVal == null)
            {
              regSubKey.Close();
              continue;
            }

            if (prodNameVal.StringValue == "Alvovio Enterprise Agent" ||
                prodNameVal.StringValue == "Alvovio Endpoint Agent Platform")
            {
              var localPath = $"{path}\\{regSubKey.KeyName}";
              regSubKey.Close();
              return localPath;
            }

            regSubKey.Close();
          }
        }

        return null;
      }
      catch (Exception e)
      {
        LogFile.Current.Write(e);
        e.SendTelemetry();
        return null;
      }
    }

    private (bool Detected, string Version) MatchName(string basePath)
    {
      PathExpansionMap = basePath + "\\Common Client\\PathExpansionMap";
      using (var key = RegKey.Open(OsRedirection.Standard32bitOr64bit, PathExpansionMap))
      {
        if (key == null) return (false, null);

        var rv = key.GetValue(MapValueName);
        if (rv == null) return (false, null);

        // The map value's data is treated as the folder that holds Filename.
        var fullPath = Path.Combine(rv.StringValue, Filename);
        if (!File.Exists(fullPath)) return (false, null);

        var verInfo = FileVersionInfo.GetVersionInfo(fullPath);
        return (true, verInfo.FileVersion);
      }
    }

    private (bool Detected, string Version) MatchStartsWith(string basePath, PlatformId platformId)
    {
      PathExpansionMap = basePath + "\\Common Client\\PathExpansionMap";
      using (var key = RegKey.Open(OsRedirection.Standard32bitOr64bit, PathExpansionMap))
      {
        if (key == null) return (false, null);

        foreach (var regVal in key.GetValues())
        {
          // This is a case-sensitive prefix test on value names. The first hit returns the version
          // from _seaVersion, which reads the Enterprise Agent root even when the base key came
          // from the other root. The map values' data is not used.
          if (!regVal.Name.StartsWith(MapValueName)) continue;
          return _seaVersion.IsDetected(platformId);
        }

        return (false, null);
      }
    }
  }
}
