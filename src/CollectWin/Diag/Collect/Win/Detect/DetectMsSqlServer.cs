/*
 * Reports the CurrentVersion of the first installed SQL Server instance that has one. It reads the
 * instance list under InstanceNames, then each instance's MSSQLServer\CurrentVersion key. A
 * missing key or any exception gives (false, null) without logging.
 */
using System;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using Diag.Lib;

namespace Diag.Collect.Win.Detect
{
  public class DetectMsSqlServer : Product.DetectBy
  {
    public const string InstanceNames = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Microsoft SQL Server\\Instance Names\\SQL";

    public override (bool Detected, string Version) IsDetected(UserData userData)
    {
      try
      {
        using (var rk = new RegKey(OsRedirection.Standard32bitOr64bit, userData.DbConfig.PlatformId, InstanceNames).Open())
        {
          if (!rk.IsValid) return (false, null);

          foreach (var rv in rk.GetValues())
          {
            // Each value's data under Instance Names is the instance's registry folder name used in
            // this path.
            if (RegKeyStatic.TryGetValue($"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Microsoft SQL Server\\{rv.StringValue}\\MSSQLServer\\CurrentVersion", "CurrentVersion",
              OsRedirection.Standard32bitOr64bit, out var rvVersion))
            {
              // Instances are tried in the order GetValues returns them, and the first readable
              // version ends the search.
              return (true, rvVersion.StringValue);
            }
          }
        }

        return (false, null);
      }
      catch
      {
        return (false, null);
      }
    }
  }
}
