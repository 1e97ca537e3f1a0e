/*
 * Registers the Windows services that the installed DLP detection product version is expected to
 * run, for a service status check. The base class is assumed to read ServiceVersionChecks. The
 * same service names are also enqueued as one comma-joined cache value under the detection
 * product.
 */
using System;

using static Diag.ProductName;
using Diag.Lib;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Products.Win.Dlp.Detection.Collection
{
  ///<summary>Detection Server</summary>
  public class DetectionServices : Collect.Win.Api.Service.ServicesStatus
  {
    public override string NameSpace
    {
      get { return new ObjectName().Namespace; }
    }

    protected override string InitialTitle
    {
      get { return "Checking Detection Services"; }
    }

    /// <summary>
    /// Version 15.5 or later registers two services, 15.1 up to 15.5 registers one, and anything
    /// older registers none. For example, 15.2 gives only "AlvovioDLPDetectionServer".
    /// </summary>
    protected override void UpdateVersionChecks(UserData userData, Version productVersion)
    {
      var value = productVersion.CompareTo(new Version(15, 5));        
      var serList = string.Empty;
      if(value>=0)
      {
        var ser1 = new Collect.Win.Api.Service.ServiceVersionCheck("AlvovioDLPDetectionServerService");
        var ser2 = new Collect.Win.Api.Service.ServiceVersionCheck("AlvovioDLPDetectionServerControllerService");
        ServiceVersionChecks.Add(ser1);
        ServiceVersionChecks.Add(ser2);
        serList = "AlvovioDLPDetectionServerService,AlvovioDLPDetectionServerControllerService";

      }
      else if (productVersion.CompareTo(new Version(15, 1)) >= 0)
      {
        var serv = new Collect.Win.Api.Service.ServiceVersionCheck("AlvovioDLPDetectionServer");
        ServiceVersionChecks.Add(serv);
        serList = "AlvovioDLPDetectionServer";
      }
      
      
       // This runs on every path, so a version older than 15.1 still enqueues a Services entry,
       // whose value is the empty list.
       Enqueue(SdVarCache.Create(ProductShortName.DlpDetection, "Services", serList, new ObjectName()));


    }
  }
}
