/*
 * Writes a fixed set of name/value records describing the scan environment, sending each one
 * through the config's write queue. Write enqueues platform, processor architecture, local and UTC
 * creation times, time zone details, telemetry identifiers, build info from version.json, the
 * command line and the IPC id. All records share one product short name and one ObjectName. The
 * helper methods turn their own failures into fallback values or a warning log record rather than
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Database
{
  internal sealed class DbState
  {
    /// <summary>
    /// PlatformId and TimeZoneId match the key names DbConfig.ReadInit looks up when reading these
    /// records back.
    /// </summary>
    internal const string PlatformId = "PlatformId";
    internal const string TimeZoneId = "TimeZoneId";
    internal const string IsDaylightSavingTime = "IsDaylightSavingTime";
    internal const string ProcessorArch = "ProcessorArchitectureStr";

    internal static void Write(IDbConfig dbConfig, string ipcId)
    {
      var objectName = new ObjectName();
      var ignore = objectName.FullName;

      const ProductName.ProductShortName productShortName = ProductName.ProductShortName.DalreLin;
      dbConfig.Enqueue(SdVarCache.Create(productShortName, PlatformId, Properties.Current.DatabaseSystem.PlatformId.ToString(), objectName));
      dbConfig.Enqueue(SdVarCache.Create(productShortName, ProcessorArch, GetProcessorArch(), objectName));

      // Date configurations
      var dayCreated = DateTime.Now;
      // Each creation time is stored twice, as a DateTime and as 24-hour text, for example
      // 14:05:09 rather than 2:05:09 PM.
      var utcDayCreated = DateTime.UtcNow;
      dbConfig.Enqueue(SdVarCache.Create(productShortName, "DateCreated", dayCreated, objectName));
      dbConfig.Enqueue(SdVarCache.Create(productShortName, "DateCreated24Hrs", dayCreated.ToString("yyyy-MM-dd HH:mm:ss"), objectName));
      dbConfig.Enqueue(SdVarCache.Create(productShortName, "DateCreatedUtc", utcDayCreated, objectName));
      dbConfig.Enqueue(SdVarCache.Create(productShortName, "DateCreated24HrsUtc", utcDayCreated.ToString("yyyy-MM-dd HH:mm:ss"), objectName));

      // Time zone configurations, time zone in order:
      // TimeZoneInfo.TimeZone
      // TimeZoneInfo.DaylightName (This value is always set) the other values may be null
      // TimeZoneInfo.DisplayName
      // TimeZoneInfo.StandardName (This value is always set)
      foreach (var dbTableRowInsert in GetTimeZoneInfo(productShortName, objectName))
      {
        // GetTimeZoneInfo never throws; on failure it returns the records made so far plus one
        // warning log record.
        dbConfig.Enqueue(dbTableRowInsert);
      }

      // Telemetry information
      dbConfig.Enqueue(SdVarCache.Create(productShortName, "MachineId", Diag.Telemetry.Properties.Current.MachineId, objectName));
      dbConfig.Enqueue(SdVarCache.Create(productShortName, "SessionId", Diag.Telemetry.Properties.Current.SessionId, objectName));
      dbConfig.Enqueue(SdVarCache.Create(productShortName, "Version", Diag.Telemetry.Properties.Current.Version, objectName));

      // If version.json cannot be read, both values come back as "Unknown".
      GetVersionJsonData(out var versionCreated, out var dalreLinTypeStr);
      dbConfig.Enqueue(SdVarCache.Create(productShortName, "VersionCreated", versionCreated, objectName));
      dbConfig.Enqueue(SdVarCache.Create(productShortName, "DalreLinTypeStr", dalreLinTypeStr, objectName));
      dbConfig.Enqueue(SdVarCache.Create(productShortName, "CreatedBy", "Alvovio Diagnostic Tool", objectName));

      dbConfig.Enqueue(SdVarCache.Create(productShortName, "SafeCommandLine", Properties.Current.CmdLine.SafeCommandLine, objectName));

      dbConfig.Enqueue(SdVarCache.Create(productShortName, "IpcId", ipcId, objectName));
    }

    private static void GetVersionJsonData(out string versionCreated, out string dalreLinTypeStr)
    {
      try
      {
        // version.json is expected in the execution directory.
        var versionFile = Json.FromJsonFile<VersionFile>(Path.Combine(Properties.Current.ExecutionDir, "version.json"));
        versionCreated = versionFile.Created;
        dalreLinTypeStr = versionFile.DalreLinTypeStr;
      }
      catch (Exception e)
      {
        LogFile.Current.Write(e);
        e.SendTelemetry(new ObjectName().FullName);
        versionCreated = "Unknown";
        dalreLinTypeStr = "Unknown";
      }
    }

    private static string GetProcessorArch()
    {
      var platformId = Properties.Current.DatabaseSystem.PlatformId;
      // Win32 is tested first, so a platform with both flags reports x86; one with neither reports
      // x64.
      if (SdOs.HasOsFlag(platformId, SdOs.PlatformId.Win32))
        return "x86";

      if (SdOs.HasOsFlag(platformId, SdOs.PlatformId.WinArm64))
        return "Arm64";

      return "x64";
    }

    private static List<IRealmObjectCache> GetTimeZoneInfo(ProductName.ProductShortName shortName, ObjectName objectName)
    {
      var results = new List<IRealmObjectCache>();
      try
      {
        var tableName = "TimeZoneInfo";
        // These records carry a separate table name, which keeps them apart from the other records
        // written here.
        results.Add(SdVarCache.Create(shortName, TimeZoneId, Properties.Current.DatabaseSystem.TimeZoneId, objectName, tableName));

        var local = TimeZoneInfo.Local;
        var isDaylightSavings = local.IsDaylightSavingTime(DateTimeOffset.Now);
        // DaylightName is used only when the zone supports daylight saving and it is in effect
        // now; a zone without daylight saving always yields StandardName.
        var timeZone = local.SupportsDaylightSavingTime & isDaylightSavings ? local.DaylightName : local.StandardName;
        results.Add(SdVarCache.Create(shortName, "TimeZone", timeZone, objectName, tableName));
        // DisplayName: "(UTC-05:00) Eastern Time (US & Canada)"
        results.Add(SdVarCache.Create(shortName, "DaylightName", local.DaylightName, objectName, tableName));
        results.Add(SdVarCache.Create(shortName, "DisplayName", local.DisplayName, objectName, tableName));
        results.Add(SdVarCache.Create(shortName, "StandardName", local.StandardName, objectName, tableName));
        results.Add(SdVarCache.Create(shortName, "SupportsDaylightSavingTime", local.SupportsDaylightSavingTime, objectName, tableName));
        results.Add(SdVarCache.Create(shortName, IsDaylightSavingTime, isDaylightSavings, objectName, tableName));
      }
      catch (Exception e)
      {
        // The warning record holds the exception message and its full text.
        var issue = SdCmdLogCreate.Create(null, objectName, SdCmdLog.Enums.LogType.Warning, e.Message, e.ToString());
        results.Add(issue);
      }

      return results;
    }
  }
}
