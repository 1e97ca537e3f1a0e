/*
 * Detects a service-hosted product and reads its version from a text file. The first installed
 * listed service is resolved to its executable through DetectByService and DetectByRegValueFile. A
 * wrapper configuration file beside that executable gives a working directory, and the version
 * directory is looked for relative to the executable folder's parent. Any failure or exception
 * gives (false, null).
 */
using System;
using System.IO;
using System.Linq;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using Diag.Lib;

namespace Diag.Collect.Win.Detect
{
  public class DetectByDlpService : Product.DetectBy
  {
    public string ServiceName { get; set; }
    public string VerDir { get; set; }
    public string VerFile { get; set; }
    public string ConfFile { get; set; }

    /// <summary>
    /// Set as side effects of IsDetected: OutServicesDir once the service executable is located,
    /// OutVerDir only when a matching version directory exists.
    /// </summary>
    public string OutVerDir { get; private set; }
    public string OutServicesDir { get; private set; }

    public override (bool Detected, string Version) IsDetected(UserData userData)
    {
      try
      {
        LogFile.Current.Write($"ServiceName: {ServiceName}, VerDir: {VerDir}, VerFile: {VerFile}");

        // ServiceName may list the product's service names, comma separated: the first installed one
        // is used. Null when none is installed, which ends detection before any file lookup.
        var detectByRegValueFile = ServiceName.Split(',').Select(p => DetectByService.GetDetectByRegValueFile(p.Trim())).FirstOrDefault(p => p != null);
        if (detectByRegValueFile == null) return (false, null);

        // This call confirms the executable exists and fills detectByRegValueFile.File, which is
        // used below; the ProductVersion it returns is discarded in favour of VerFile's contents.
        var isDetected = detectByRegValueFile.IsDetected(userData);
        if (!isDetected.Detected) return (false, null);

        LogFile.Current.Write($"Detected installed ServiceName: {ServiceName}, file: {detectByRegValueFile.File}");
        OutServicesDir = Path.GetDirectoryName(detectByRegValueFile.File);
        if (OutServicesDir == null)
        {
          LogFile.Current.Write($"NULL OutServicesDir from file: {detectByRegValueFile.File}");
          return (false, null);
        }

        var workingDir = ConfigFileParser.LookupFromFile(Path.Combine(OutServicesDir, ConfFile), "wrapper.working.dir");
        LogFile.Current.Write($"wrapper.working.dir value: {workingDir}");

        var parentDir = Path.GetDirectoryName(OutServicesDir);
        if (parentDir == null)
        {
          LogFile.Current.Write($"NULL parentDir from dir: {OutServicesDir}");
          return (false, null);
        }

        // Each '/'-separated segment other than '..' is tried as a folder under parentDir,
        // followed by VerDir, and the first that exists wins. For example, executable
        // C:\P\svc\w.exe and working dir '../app' give parentDir C:\P and the candidate
        // C:\P\app\<VerDir>. A null lookup result makes Split throw, which the catch turns into
        // (false, null).
        var workDirs = workingDir.Split('/');
        foreach (var workDir in workDirs)
        {
          if (workDir.Trim() == "..") continue;
          var outVerDir = Path.Combine(parentDir, workDir);
          outVerDir = Path.Combine(outVerDir, VerDir);
          LogFile.Current.Write($"Dir exists?: {outVerDir}");

          if (Directory.Exists(outVerDir))
          {
            OutVerDir = outVerDir;
            var file = Path.Combine(OutVerDir, VerFile);
            LogFile.Current.Write($"Reading file: {file}");

            // The reported version is the first non-empty line of VerFile.
            var verInfoList = File.ReadAllText(file).SplitOnNewLine(StringSplitOptions.RemoveEmptyEntries);
            LogFile.Current.Write($"Found vers: {verInfoList[0]}");
            return (true, verInfoList[0]);
          }
        }

        LogFile.Current.Write("Unable to find product dir");
        return (false, null);
      }
      catch (Exception e)
      {
        LogFile.Current.Write(e);
        e.SendTelemetry();
        return (false, null);
      }
    }

    private void FindByDirNOTUSED()
    {
    }
  }
}
