/*
 * Detects a product by Windows service name. The service must be registered with the service
 * control manager, and its ImagePath value under HKLM\SYSTEM\CurrentControlSet\Services is then
 * checked through DetectByRegValueFile.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using Diag.Lib;

namespace Diag.Collect.Win.Detect
{
  public class DetectByService : Product.DetectBy
  {
    public string ServiceName { get; set; }

    public override (bool Detected, string Version) IsDetected(UserData userData)
    {
      try
      {
        return GetDetectByRegValueFile(ServiceName)?.IsDetected(userData) ?? (false, null);
      }
      catch (Exception e)
      {
        LogFile.Current.Write(e);
        e.SendTelemetry();
        return (false, null);
      }
    }

    public static DetectByRegValueFile GetDetectByRegValueFile(string serviceName)
    {
      // Names are matched case-insensitively, and the registry path uses the name as the service
      // manager reports it. A null result, when no service matches, becomes (false, null) in
      // IsDetected.
      var service = ServiceController.GetServices().Where(p => p.ServiceName.Equals(serviceName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

      if (service == null) return null;

      return new DetectByRegValueFile
      {
        OsRedirection = OsRedirection.Standard32bitOr64bit,
        RegPath = "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\" + service.ServiceName,
        RegValueName = "ImagePath"
      };
    }
  }
}
