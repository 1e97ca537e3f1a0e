/*
 * Detects a product from a registry value holding a command line: the executable path is split
 * out, checked to exist, and its ProductVersion returned. On success the path is kept in File,
 * which DetectByDlpService reads. Any exception gives (false, null) without logging.
 */
using System;
using System.Diagnostics;
using System.IO;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;

namespace Diag.Collect.Win.Detect
{
  public class DetectByRegValueFile : Product.DetectBy
  {
    public string RegPath { get; set; }
    public string RegValueName { get; set; }
    public OsRedirection OsRedirection { get; set; }
    /// <summary>
    /// Written only on success. The property hides System.IO.File, which is why the existence check
    /// uses the qualified name.
    /// </summary>
    public string File { get; set; }

    public override (bool Detected, string Version) IsDetected(UserData userData)
    {
      try
      {
        using (var rk = new RegKey(OsRedirection, userData.DbConfig.PlatformId, RegPath).Open())
        {
          if (!rk.IsValid) return (false, null);

          var regVal = rk.GetValueAsString(RegValueName);
          if (regVal.IsNullOrEmpty()) return (false, null);

          if (!FilePath.SplitFileCmdLine(regVal, out var exeFile, out var args)) return (false, null);
          if (!System.IO.File.Exists(exeFile)) return (false, null);

          var verInfo = FileVersionInfo.GetVersionInfo(exeFile);
          File = exeFile;
          return (true, verInfo.ProductVersion);
        }
      }
      catch
      {
        return (false, null);
      }
    }
  }
}
