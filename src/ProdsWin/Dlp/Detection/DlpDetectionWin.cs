/*
 * Plugs the DLP detection server into the Windows product framework. DlpDetectionWin names two
 * XAML resources in the ProdsWin assembly, one for database writers and one for installed reports.
 * Its InitDbEntries runs MapIdsDlpDetectionWin. That class only supplies detection-specific values
 * to the MapIdsDlpWin base: the service names, version and config file names, the registry key,
 * and the registry value to id mappings.
 */
using Diag.Collect.Products.Shared.Dlp.Shared;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using System;
using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Dlp.Detection
{
  public class DlpDetectionWin : Diag.Product
  {
    public DlpDetectionWin(SdProduct sdProduct) : base(sdProduct)
    {
    }

    public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsWin", @"Diag.Collect.Products.Win.Dlp.Detection.DlpDetectionWinCollection.xaml");

    public override LoadDbWriters InstalledReports => new LoadDbWriters("ProdsWin", @"Diag.Collect.Products.Win.Dlp.Detection.ReportsInstalled.xaml");
    public override void InitDbEntries(UserData userData)
    {
      // Exceptions from the id mapping are only written to the log file, so a failed mapping never
      // stops product initialisation.
      try
      {
        new MapIdsDlpDetectionWin().Add(userData);
      }
      catch (Exception ex)
      {

        LogFile.Current.Write(ex);
      }

    }
  }




  public class MapIdsDlpDetectionWin : MapIdsDlpWin
  {

    protected override string Source => "MapIdsDlpDetectionWin";


    /// <summary>
    /// Static, so every instance shares this list. It holds both the two-service name and the
    /// single-service name that DetectionServices registers by version.
    /// </summary>
    private static List<string> _serviceNames = new List<string>() { "AlvovioDLPDetectionServerService", "AlvovioDLPDetectionServer" };
    protected override string ServicesIdDir => "DlpDetection.Dir.Services";
    protected override string ServiceVersionIdInfo => "DlpDetection.Info.ServiceVersion";
    public override string VerFile => "monitor.ver";

    public override string ConfFile => "AlvovioDLPDetectionServer.conf";

    public override List<string> ServiceNames => _serviceNames;

    /// <summary>
    /// Each entry pairs a registry value name read under RegKey with the database id its directory
    /// is stored as. For example, "JREDirectory" becomes "DlpDetection.Dir.Jre".
    /// </summary>
    private static List<RegValueMap> _regValueMaps = new List<RegValueMap> {
      new RegValueMap("DataDirectory", "DlpDetection.Dir.Data" ),
      new RegValueMap("DetectionServerDataDirectory", "DlpDetection.Dir.ServerData" ),
      new RegValueMap("DetectionServerDirectory", "DlpDetection.Dir.Server" ),
      new RegValueMap("InstallationDirectory", "DlpDetection.Dir.Installation" ),
      new RegValueMap("JREDirectory", "DlpDetection.Dir.Jre" )
    };

    public override List<RegValueMap> RegValueMaps => _regValueMaps;
    public override string RegKey => "Detection Server";
  }
}
