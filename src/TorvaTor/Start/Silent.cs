/*
 * Runs a collection without the UI. Run subscribes to the detection-completed event and then polls
 * a flag every ten seconds until the handler finishes. The handler sets up the first database
 * writes and picks the detected products. It runs timed silent product logging through
 * SilentLogging if sd-logging asks for it, then scans the products and saves the result file where
 * sd-dest points. On both the success path and the caught-exception path it releases file handles
 * and sets the done flag, which ends the polling loop.
 */
using Diag.Archive;
using Diag.Collect.Lib;
using Diag.Collect.LogProd;
using Diag.Collect.Services;
using Diag.Collect.Win.BeforeProducts;
using Diag.CmdLineCommands;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdLogCmd;
using static Diag.Database.Models.DalreLin.SdProductAction;
using Diag.Lib;
using Diag.Script;
using DynamicData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DbState = Diag.Database.Models.DalreLin.SdScan.Enums.StatusType;
using LogDbStatus = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StatusType;

namespace Diag.Collect.Win.Start
{
  internal class Silent // Aks smartPerf Mode
  {
    /// <summary>
    /// Set only at the end of DetectionCompleted; Run's loop waits on it.
    /// </summary>
    private bool _isDone;
    private UserData _userData;
    private CmdLine _cmdLine;
    private Total _total = new Total();
    /// <summary>
    /// Passed into Config; the scan itself gets a separate, new cache.
    /// </summary>
    private readonly ISourceCache<Message, int> _messageCache = new SourceCache<Message, int>(key => key.Id);

    public Silent(UserData userData, CmdLine cmdLine)
    {
      _userData = userData;
      _cmdLine = cmdLine;
    }

    internal void Run()
    {
      LogFile.Current.Write("Silent run");

      // Get things rolling
      DetectService.Current.DetectionCompleted.Subscribe(DetectionCompleted);

      // wait for detection completed
      try
      {
        // Polling in ten-second steps means Run can return up to ten seconds after the work ends.
        while (!_isDone)
        {
          Thread.Sleep(10000);
        }
      }
      catch (Exception ex)
      {
        LogFile.Current.Write(ex);
      }
    }

    private void DetectionCompleted(object sender, EventArgs eventargs)
    {
      DetectService uppCatDetectService = DetectService.Current;
      // Unsubscribed first, so a later detection event does not start a second run.
      uppCatDetectService.DetectionCompleted.Unsubscribe(this.DetectionCompleted);
      try
      {
        var firstRunDbWrites = new RunDbWrites2();
        // Bundles the write id, totals, user data, message cache, language and the CPU counts from
        // GetProcs; CancellationToken.None means this run cannot be cancelled.
        var cfg = new Config(firstRunDbWrites.Id, _total, _userData, this._messageCache, CancellationToken.None, Diag.Lang.LangService.Current.Iso, this.GetProcs());
        firstRunDbWrites.Init(cfg);

        List<Diag.Product> detProds = this.GetDetectedProducts();

        CmdLineSdLogging sdLogging = this._cmdLine.FindCommand<CmdLineSdLogging>("sd-logging");
        // Logging runs only when sd-logging is present with a positive minute count; a null
        // command also skips it.
        if (sdLogging?.IsPresent == true && sdLogging.ForMinutes > 0)
        {
          LogFile.Current.Write("Checking for silent product logging");
          List<string> prodsLogging = this.GetProdsLogging(sdLogging);
          foreach (Diag.Product prod in detProds)
          {
            if (prod.HasLoggingUi)
            {
              string prodLoggingName = this.GetProdLoggingName(prod);
              // An empty sd-logging product list makes every product with a logging UI a
              // candidate.
              if (!this.IsProductLogging(prodsLogging, prod.SdProduct.ProductShortName.ToString().ToLower()))
              {
                LogFile.Current.Write("Silent product logging was not enabled for " + prodLoggingName + " as not in sd-logging list");
                continue;
              }
              prod.LogSilent(_userData);
              if (prod.IsLoggingEnabled)
              {
                LogFile.Current.Write("Silent product logging enabled for " + prodLoggingName);
                prod.IsSelected = true;
              }
              else
              {
                LogFile.Current.Write("Silent product logging was not enabled for " + prodLoggingName);
              }
            }
          }
          if (detProds.Any(p => p.IsLoggingEnabled))
          {
            if (LogSession.Current.IsInit(this._userData))
            {
              LogFile.Current.Write("Running Silent Product Logging");
              {
                Scan.Current.StartLog();
                var smartPerfMode = new SilentLogging(_userData, sdLogging);
                smartPerfMode.Run();
                // StartLog and StopLog bracket the logging window; SilentLogging.Run blocks for
                // the requested minutes in between.
                Scan.Current.StopLog(DbState.Completed);
              }
              LogFile.Current.Write("Completed Silent Product Logging");
            }
            else
            {
              LogFile.Current.Write("Not Enabling Silent Product Logging as LogSession.Current.IsInit returned false");
            }
          }
          else
          {
            LogFile.Current.Write("No products for running silent product logging");
          }
        }
        else
        {
          LogFile.Current.Write("Not running silent product logging");
        }

        var collectData = new CollectData2
        {
          Products= detProds,
          UserData = this._userData,
          FirstRunDbWrites = firstRunDbWrites,
          WaitMessage = new Message(string.Empty, cfg.CancellationToken),
          BeforeScanCmds = BeforeProductScan.Collectors,
          MessageCache = new SourceCache<Message, int>(key => key.Id)
        };
        // Queues are switched to write mode before DoScan, which runs only after any silent
        // logging has finished.
        _userData.EnableQueues(Sdz3File.ModeType.Write);
        collectData.DoScan();

        string destFolder = this.GetDestFolder();
        string destFile = this.GetDestFile();
        _userData.Save(destFolder, destFile);

      }
      catch (Exception ex)
      {
        LogFile.Current.WriteAlways(ex);
        this._userData?.Delete(); // do delete on uncaught exceptions to keep temporary folder clean	
      }
      // Reached after both the success path and the caught-exception path, which lets Run's loop
      // end.
      DllVerify.ReleaseAllFileHandles();
      _isDone = true;
    }

    private string GetProdLoggingName(Diag.Product product)
    {
      return $"{product.DisplayName}({product.SdProduct.ProductShortName})";
    }

    /// <summary>
    /// Example: list ["abc"] with name "abc" gives true, with "xyz" false; an empty or null list
    /// gives true for any name.
    /// </summary>
    private bool IsProductLogging(List<string> prodsLogging, string prodShortNameLower)
    {
      if (prodsLogging == null || prodsLogging.Count == 0)
      {
        return true;
      }
      return prodsLogging.Contains(prodShortNameLower);
    }

    private List<string> GetProdsLogging(CmdLineSdLogging sdLogging)
    {
      // Example: "Abc, ,xyz" splits into "Abc", " " and "xyz", then becomes "abc", "" and "xyz";
      // the blank entry survives because only truly empty entries are removed.
      if (String.IsNullOrEmpty(sdLogging.ProductShortnames))
      {
        return new List<string>();
      }
      var prodsLogging = new List<string>();
      string[] shortNames = sdLogging.ProductShortnames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
      foreach (string shortName in shortNames)
      {
        prodsLogging.Add(shortName.ToLower().Trim());
      }
      return prodsLogging;
    }

    private ConfigConcurrent GetProcs()
    {
      int cpuIs = SdProcessor.Count;
      // Example: 2 processors give 1 and 8 give 4; a positive sd-s cpu value replaces this, capped
      // at SdProcessor.Max.
      int cpu = (cpuIs < 4) ? 1 : cpuIs / 2;
      CmdLineSdSilent sdSilent = this._cmdLine.FindCommand<CmdLineSdSilent>("sd-s");
      if (sdSilent.IsPresent && sdSilent.Cpu > 0)
      {
        if (sdSilent.Cpu > SdProcessor.Max)
        {
          LogFile.Current.Write($"sd-s cpu {sdSilent.Cpu} is larger than MaxCpu of {SdProcessor.Max}, setting initial to {SdProcessor.Max}");
          cpu = SdProcessor.Max;
        }
        else
        {
          LogFile.Current.Write($"sd-s cpu {sdSilent.Cpu} is overriding initial {cpu}");
          cpu = sdSilent.Cpu;
        }
      }
      LogFile.Current.Write($"DalreLin Info for Silent ProcessorCount: {cpuIs}, using: initial/min: { cpu }, Max: { SdProcessor.Max }");
      // Per the log line above, cpu serves as both the initial and the minimum count, and
      // SdProcessor.Max as the maximum.
      return new ConfigConcurrent(cpu, SdProcessor.Max, cpu);
    }

    private List<Diag.Product> GetDetectedProducts()
    {
      var detProds = new List<Diag.Product>();
      // Own products must be both installed and selected; third-party products only need to be
      // installed.
      detProds.AddRange(this._userData.DbProducts.Products.Items.ToList().FindAll(p => p.SdProduct.IsInstalled && p.IsSelected));
      detProds.AddRange(this._userData.DbProducts.ThirdParties.FindAll(p => p.SdProduct.IsInstalled));
      return detProds;
    }

    private string GetDestFolder()
    {
      // The default is the root of the system drive, for example C:\ when the system directory is
      // C:\Windows\System32.
      string destFolder = Path.GetPathRoot(Environment.SystemDirectory);
      CmdLineSdDest sdDest = this._cmdLine.FindCommand<CmdLineSdDest>("sd-dest");
      // A missing folder is created. If creation fails or throws, the root default is used and the
      // save goes ahead.
      if (sdDest.Dir.IsNullOrEmpty())
      {
        return destFolder;
      }
      if (Directory.Exists(sdDest.Dir))
      {
        return sdDest.Dir;
      }
      try
      {
        Directory.CreateDirectory(sdDest.Dir);
        if (Directory.Exists(sdDest.Dir))
        {
          return sdDest.Dir;
        }
        LogFile.Current.Write($"Unable to create path: {sdDest.Dir}, defaulting to: {destFolder}");
        return destFolder;
      }
      catch (Exception ex)
      {
        LogFile.Current.Write(ex, $"Defaulting to: {destFolder}");
        return destFolder;
      }
    }

    private string GetDestFile()
    {
      CmdLineSdDest sdDest = this._cmdLine.FindCommand<CmdLineSdDest>("sd-dest");
      if (!sdDest.Filename.IsNullOrEmpty())
      {
        // A name from sd-dest gets .sdz3 appended; otherwise the current sdz3 file name is reused,
        // with its extensions replaced by Sdz3File.Extension.
        return sdDest.Filename + ".sdz3";
      }
      return SdFileLib.RemoveAllExtensions(Path.GetFileName(_userData.Sdz3File.Filename)) + "." + Sdz3File.Extension;
    }
  }
}
