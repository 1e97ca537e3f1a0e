/*
 * Detects the database product from subkeys of HKLM\SOFTWARE\oracle and reports the FileVersion of
 * bin\oracle.exe under the ORACLE_HOME path. When an ORACLE_BASE path is found, it is also queued
 * to the database as a DalreLin setting, whether or not the executable check then succeeds.
 * Exceptions from the registry walk are logged and sent to telemetry, and the method returns
 * (false, null).
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;

namespace Diag.Collect.Win.Detect
{
  public class DetectByOracleKey : Product.DetectBy
  {
    public override (bool Detected, string Version) IsDetected(UserData userData)
    {
      try
      {
        using (var rk = new RegKey(OsRedirection.Standard32bitOr64bit, userData.DbConfig.PlatformId, "HKEY_LOCAL_MACHINE\\SOFTWARE\\oracle").Open())
        {
          if (!rk.IsValid) return (false, null);

          // Only the first subkey whose name starts with KEY_ is examined; its outcome is returned
          // without looking at later subkeys.
          foreach (var rrk in rk.GetSubKeys())
          {
            if (!rrk.KeyName.StartsWith("KEY_", StringComparison.OrdinalIgnoreCase)) continue;
            var oracleBase = string.Empty;
            var oracleHome = string.Empty;
            // The lookup runs once, at the first value whose name starts with ORA_ or ends with
            // _AUTOSTART; ORACLE_BASE and ORACLE_HOME are then read from among all values of the
            // subkey. If no value qualifies, both stay empty and UseValues reports not detected.
            foreach (var rv in rrk.GetValues())
            {
              if (!rv.Name.StartsWith("ORA_", StringComparison.OrdinalIgnoreCase) && !rv.Name.EndsWith("_AUTOSTART", StringComparison.OrdinalIgnoreCase)) continue;
              var rvBase = rrk.GetValues().FirstOrDefault(p => p.Name.Equals("ORACLE_BASE", StringComparison.OrdinalIgnoreCase));
              if (rvBase != null)
              {
                oracleBase = rvBase.StringValue;
              }
              var rvHome = rrk.GetValues().FirstOrDefault(p => p.Name.Equals("ORACLE_HOME", StringComparison.OrdinalIgnoreCase));
              if (rvHome == null) break;
              oracleHome = rvHome.StringValue;
              break;
            }
            return UseValues(oracleBase, oracleHome);
          }
        }
      }
      catch (Exception e)
      {
        LogFile.Current.Write(e);
        e.SendTelemetry();
      }

      return (false, null);
    }

    private (bool Detected, string Version) UseValues(string oracleBase, string oracleHome)
    {
      // The base path is stored as the OracleBase setting before the version check, so it is
      // queued even when oracle.exe is missing.
      if (!oracleBase.IsNullOrEmpty())
      {
        const string name = "OracleBase";
        var id = SdMap.CreateId(ProductName.ProductShortName.DalreLin, SdMap.Enums.MapType.Setting, name);

        DbWrite.Enqueue(new SdMap
        {
          Id = id,
          ProductShortNameStr = ProductName.ProductShortName.DalreLin.ToString(),
          Name = name,
          MapTypeStr = SdMap.Enums.MapType.Setting.ToString(),
          Value = oracleBase
        });
        DbWrite.Add(Properties.Current.UserData.DbConfig);
      }

      if (!IsFileVersion(oracleHome, out var version)) return (false, null);
      return (true, version);
    }

    private bool IsFileVersion(string path, out string version)
    {
      if (path.IsNullOrEmpty())
      {
        version = null;
        return false;
      }

      //check if file exists
      var fullPath = System.IO.Path.Combine(path, "bin\\oracle.exe");
      if (!File.Exists(fullPath))
      {
        version = null;
        return false;
      }

      try
      {
        var verInfo = FileVersionInfo.GetVersionInfo(fullPath);
        var verList = verInfo.FileVersion.Split(' ');
        version = verList[0];
        return true;
      }
      catch
      {
        version = null;
        return false;
      }
    }
  }
}
