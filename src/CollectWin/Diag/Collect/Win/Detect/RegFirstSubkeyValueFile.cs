/*
 * Locates a product file from the first subkey of Path that holds ValueName, then reports that
 * file's ProductVersion. IsRegValueDir selects how the value is read: either as an install folder
 * combined with the relative name in File, or as a command line whose executable path is then
 * stored back into File.
 */
using System;
using System.Diagnostics;
using System.IO;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Collect.Win.Api.Registry;
using Diag.Lib;
using static Diag.SdOs;

namespace Diag.Collect.Win.Detect
{
  public class RegFirstSubkeyValueFile : RegValue
  {
    /// <summary>
    /// When true, File is an input relative file name; when false, File is overwritten with the
    /// executable path on success.
    /// </summary>
    public bool IsRegValueDir { get; set; }
    public string File { get; set; }

    public override (bool Detected, string Version) IsDetected(PlatformId platformId)
    {
      try
      {
        using (var key = new RegKey(OsRedirection, platformId, Path).Open())
        {
          if (!key.IsValid) return (false, null);

          foreach (var regSubKey in key.GetSubKeys())
          {
            if (regSubKey == null) continue;

            var regVal = regSubKey.GetValue(ValueName);
            if (regVal == null)
            {
              regSubKey.Close();
              continue;
            }

            //use regVal
            var retVal = regVal.ToString();
            // Once a subkey holds ValueName, its result is final. An empty value, a missing file
            // or a failed command-line split returns (false, null) without trying later subkeys.
            regSubKey.Close();

            //if null/empty abort
            if (retVal.IsNullOrEmpty()) return (false, null);

            //check version
            string outFile;
            FileVersionInfo verInfo;

            //valid from product install dir
            if (IsRegValueDir)
            {
              outFile = System.IO.Path.Combine(retVal, File);
              //check if file exists
              if (!System.IO.File.Exists(outFile)) return (false, null);
              verInfo = FileVersionInfo.GetVersionInfo(outFile);
              return (true, verInfo.ProductVersion);
            }

            // In command-line mode the value is split into executable and arguments, and the
            // arguments are ignored.
            if (!FilePath.SplitFileCmdLine(retVal, out var exeFile, out var args)) return (false, null);

            //check if file exists
            if (!System.IO.File.Exists(exeFile)) return (false, null);

            verInfo = FileVersionInfo.GetVersionInfo(exeFile);
            File = exeFile;
            return (true, verInfo.ProductVersion);
          }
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
  }
}
