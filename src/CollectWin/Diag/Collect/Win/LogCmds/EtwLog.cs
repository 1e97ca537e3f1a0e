/*
 * Shared base for the two ETW tracing strategies, the boot-time autologger and the live trace
 * session. System.Text.Json serializes them polymorphically by the type names in the attributes.
 * The base holds the owning trace command plus the trace file, archive pattern and archive
 * directory. CreateFileName sets all three during Enable, and AddToArchive later reads the archive
 * values to queue a zip of the trace output. GetLogFileMode and GetTraceLevel map the product's
 * settings to ETW values.
 */
using System;
using System.IO;
using System.Text.Json.Serialization;
using Diag.Collect.LogProd;
using Diag.Collect.Scripts;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
using Vanara.PInvoke;
using static Vanara.PInvoke.AdvApi32;
using Directory = System.IO.Directory;

namespace Diag.Collect.Win.LogCmds
{
    //***************************************************************************
    // EtwLog Class
    //***************************************************************************

    [JsonPolymorphic(UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor)]
    [JsonDerivedType(typeof(EtwAutoLogger), "Diag.Collect.Win.LogCmds.EtwAutoLogger")]
    [JsonDerivedType(typeof(EtwTraceLog),   "Diag.Collect.Win.LogCmds.EtwTraceLog")]
    public abstract class EtwLog
    {
        /// <summary>
        ///     Gets or sets EtwTraceCmd.
        /// </summary>
        public EtwTraceCmd EtwTraceCmd;

        /// <summary>
        ///     Gets or sets WppFileName.
        /// </summary>
        public string WppFileName { get; set; }

        /// <summary>
        ///     Gets or sets WppArchiveFileName.
        /// </summary>
        public string WppArchiveFileName { get; set; }

        public string WppArchiveDir {get; set; }

        protected abstract string LogName { get; }
        public   abstract void    Disable(LogCmdStatus cmdStatus, SdLogCmdCache   status);
        public   abstract void    Enable(LogCmdStatus cmdStatus, SdLogCmdCache   sdLogCmd);

        protected EtwLog()
        {
        }

        protected EtwLog(EtwTraceCmd etwTraceCmd)
        {
            EtwTraceCmd = etwTraceCmd;
        }

        /// <summary>
        /// Archives nothing itself: it adds a zip command to DbWriteCmds, named ShortName.LogName
        /// (for example Abc.EtwTraceLog), covering the files matched by WppArchiveFileName.
        /// </summary>
        protected void AddToArchive(LogCmdStatus cmdStatus)
        {
            var dbCmd = new ArchiveCmdFiles(SdArchiveFormat.Zip, WppArchiveFileName, WppArchiveDir)
            {
                ProductShortName = EtwTraceCmd.EtwTrace.ProductShortName,
                Groups = EtwTraceCmd.EtwTrace.ArchiveGroups,
                Views = EtwTraceCmd.EtwTrace.Views,
                Name = $"{EtwTraceCmd.EtwTrace.ProductShortName}.{LogName}",
                Source = $"Dll: CollectWin, Diag.Collect.Win.LogCmds.{LogName} "
            };

            cmdStatus.DbWriteCmds.Add(dbCmd);
        }

        /// <summary>
        /// Example: short name Abc and no ArchiveSubDir give the directory
        /// PrivateTemp\TraceSessions\Abc. With NewFiles logging the trace path is
        /// AbcTraceSession_&lt;stamp&gt;_%d.etl, where ETW inserts a sequence number, and the
        /// archive pattern AbcTraceSession_&lt;stamp&gt;_*.etl matches each such file. Otherwise
        /// both names are AbcTraceSession_&lt;stamp&gt;.etl.
        /// </summary>
        protected string CreateFileName(EtwTraceCmd etwTraceCmd, LogCmdStatus   cmdStatus)
        {
            var archiveSub = etwTraceCmd.EtwTrace.ArchiveSubDir.IsNullOrEmpty() ? 
                etwTraceCmd.EtwTrace.ProductShortName.ToString() : 
                etwTraceCmd.EtwTrace.ArchiveSubDir;
            
            WppArchiveDir = @"TraceSessions\" +archiveSub;
            var directory = Path.Combine(cmdStatus.UserData.PrivateTemp.Dir, WppArchiveDir);
            // Created here because the trace writes into this directory and it may not exist yet.
            Directory.CreateDirectory(directory);

            // The timestamp is taken once and shared by both names, so the archive pattern matches
            // the files this run writes.
            var fileTemplate = $"{etwTraceCmd.EtwTrace.ProductShortName}TraceSession_{DateTime.Now:yyyyMMdd_HHmmss}";
            
            var arcFileExt = etwTraceCmd.EtwTrace.Logging == Diag.Collect.Win.Lib.EtwTrace.LoggingType.NewFiles
                ? "_*.etl"
                : ".etl";
            WppArchiveFileName = Path.Combine(directory, fileTemplate + arcFileExt);
            
            var fileExt = etwTraceCmd.EtwTrace.Logging == Diag.Collect.Win.Lib.EtwTrace.LoggingType.NewFiles
                ? "_%d.etl"
                : ".etl";
            var file = fileTemplate + fileExt;

           return Path.Combine(directory, file);
        }

        protected LogFileMode GetLogFileMode()
        {
            // Circular and NewFiles map to the matching ETW file modes; any other value throws
            // ArgumentOutOfRangeException.
            return EtwTraceCmd.EtwTrace.Logging switch
            {
                Lib.EtwTrace.LoggingType.Circular   => LogFileMode.EVENT_TRACE_FILE_MODE_CIRCULAR,
                Lib.EtwTrace.LoggingType.NewFiles   => LogFileMode.EVENT_TRACE_FILE_MODE_NEWFILE,
                _                                   => throw new ArgumentOutOfRangeException()
            };
        }

        protected Vanara.PInvoke.AdvApi32.TRACE_LEVEL GetTraceLevel()
        {
            // Only Information and Verbose are mapped; any other level throws
            // ArgumentOutOfRangeException, which the callers' catch blocks report as Fail.
            return EtwTraceCmd.EtwTrace.Level switch
            {
                Lib.EtwTrace.TraceLevelType.Information => TRACE_LEVEL.TRACE_LEVEL_INFORMATION,
                Lib.EtwTrace.TraceLevelType.Verbose     => TRACE_LEVEL.TRACE_LEVEL_VERBOSE,
                _                                       => throw new ArgumentOutOfRangeException(),
            };
        }
    }
}
