/*
 * Finds the first subkey of the key at Path that holds the value named ValueName and reports that
 * value's ToString() text as the version. Subkeys without the value are closed and skipped. An
 * invalid key, no match or an exception gives (false, null), and exceptions are also logged and
 * sent to telemetry.
 */
using System;
using Diag.Collect.Win.Api.Registry;
using Diag.Lib;
using static Diag.SdOs;

namespace Diag.Collect.Win.Detect
{
  public class RegFirstSubkeyValue : RegValue
  {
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

            var retVal = regVal.ToString();
            regSubKey.Close();
            return (true, retVal);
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
