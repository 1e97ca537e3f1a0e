/*
 * Queues one archive write for each file at the top level of a directory, as a step of a log
 * command. OnLogRun lists the files directly inside Dir and skips subdirectories. For each file it
 * builds an ArchiveCmdFiles with the configured format, destination, groups and product, and adds
 * it to the status's DbWriteCmds. Any RealmObjects are then appended for the caller to persist. A
 * missing Dir is not an error: the step completes with a change message that names the path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Diag.Collect.Scripts;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using static Diag.ProductName;

namespace Diag.Collect.LogProd;

[SdJsonDerivedType(typeof(ArchiveDirCmd), "Diag.Collect.LogProd.ArchiveDirCmd", typeof(ILogCmd))]
public class ArchiveDirCmd : LogCmd, IHasSdJsonDerivedType
{
    public override string LogCmdName => nameof(ArchiveDirCmd);
    public List<string>? ArchiveGroups { get; set; }
    public string ArchiveDir { get; set; } = null!;
    public SdArchiveFormat ArchiveFormat { get; set; }
    public string Dir { get; set; } = null!;
    public List<IRealmObjectCache>? RealmObjects { get; set; }
    public ProductShortName ProductShortName { get; set; }

    public ArchiveDirCmd()
    {
    }

    public ArchiveDirCmd(SdLogCmd.Enums.StageType stage, string purpose) : base(stage, purpose)
    {
    }

    protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
    {
        try
        {
            if (Directory.Exists(Dir))
            {
                sdLogCmd.Change = "Enumerating files to collect";
                // With no pattern or option, EnumerateFiles returns only top-level files and does
                // so lazily, so a failure while listing is thrown inside the loop and handled by
                // the catch.
                var files = Directory.EnumerateFiles(Dir);
                LogFile.Current.Write($"ArchiveDirCmd dir: {Dir}");
                var fileCount = 0;
                foreach (var file in files)
                {
                    LogFile.Current.Write($"ArchiveDirCmd file: {file}");
                    var fileName = Path.GetFileName(file);
                    var archiveFiles = new ArchiveCmdFiles(ArchiveFormat, file, ArchiveDir)
                    {
                        ProductShortName = ProductShortName,
                        Groups = ArchiveGroups,
                        Name = fileName
                    };

                    cmdStatus.DbWriteCmds.Add(archiveFiles);
                    fileCount++;
                }

                LogFile.Current.Write($"ArchiveDirCmd archived files: {fileCount}");

                // The pattern is false for both a null and an empty list, so nothing is added in
                // either case.
                if (RealmObjects is { Count: > 0 })
                {
                    cmdStatus.RealmObjects.AddRange(RealmObjects);
                }

                sdLogCmd.Change = $"Archived {fileCount} files";
            }
            else
            {
                sdLogCmd.Change = $"Path does not exist: {Dir}";
            }

            // Both the existing-directory and the missing-directory branches reach this line, so a
            // missing directory still reports Completed.
            cmdStatus.Status = SdLogCmd.Enums.StatusType.Completed;
        }
        catch (Exception e)
        {
            LogFile.Current.Write(e);
            e.SendTelemetry(new ObjectName().FullName);
            cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
            cmdStatus.Error = e.Message;
        }
    }
}
