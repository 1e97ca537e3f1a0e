/*
 * Turns the configured file, archive folder, format, groups, product and archive name into an
 * ArchiveCmdFiles entry on the shared command status instead of archiving anything while it runs.
 * The stage then reports completed. A failure while building the entry is logged, sent as
 * telemetry and recorded as an error with its message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Collect.Scripts;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using static Diag.ProductName;

namespace Diag.Collect.LogProd;

/// <summary>
/// Archives a specific file to the archive dir specified
/// </summary>
[SdJsonDerivedType(typeof(ArchiveFilesCmd), "Diag.Collect.LogProd.ArchiveFilesCmd", typeof(ILogCmd))]
public class ArchiveFilesCmd : LogCmd, IHasSdJsonDerivedType
{
    public override string LogCmdName => nameof(ArchiveFilesCmd);
    public List<string>? ArchiveGroups { get; set; }
    public string ArchiveDir { get; set; } = null!;
    public SdArchiveFormat ArchiveFormat { get; set; }
    public string File { get; set; } = null!;
    public ProductShortName ProductShortName { get; set; }
    public string ArchiveFileName { get; set; } = null!;

    public ArchiveFilesCmd()
    {
    }

    public ArchiveFilesCmd(SdLogCmd.Enums.StageType stage, string purpose) : base(stage, purpose)
    {
    }

    protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
    {
        try
        {
            var fileName = Path.GetFileName(File);
            // Nothing checks that File exists here; the archive step later receives the path as
            // given.
            var archiveFiles = new ArchiveCmdFiles(ArchiveFormat, File, ArchiveDir)
            {
                ProductShortName = ProductShortName,
                Groups = ArchiveGroups,
                Name = ArchiveFileName
            };

            // Only queues the entry on the status's write list, so nothing is archived inside this
            // method and the stage can complete at once.
            cmdStatus.DbWriteCmds.Add(archiveFiles);

            cmdStatus.Status = SdLogCmd.Enums.StatusType.Completed;
        }
        catch (Exception e)
        {
            LogFile.Current.Write(e);
            e.SendTelemetry(new ObjectName().FullName);
            // Any exception leaves the stage marked Error, with the exception message as its error
            // text.
            cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
            cmdStatus.Error = e.Message;
        }
    }
}
