/*
 * Builds log-parser view definitions for the blade's traffic and process logs and queues them for
 * writing. OnExecute fills a source list with one archived log file. It hands that list, a log
 * type and a tree path to CreateViewLogFiles, then enqueues the result. Each log yields two views:
 * one under the blade's own log folder and one under the Endpoint Security Agent folder.
 * Cancellation returns a canceled result, and any other exception is logged to the database and
 * reported as an error.
 */
using System.Collections.Generic;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Products.Win.Sep.Blade.Collect;

public class SepBladeAvLogViewer : DbWriteCmd
{
    private static readonly string AvLog      = EpBlade.BaseView + @"\Logs";
    private static readonly string ClientUi   = EpBlade.BaseView + @"\Logs\Parsed\Client UI\";
    private static readonly string EsaLogs    = @"Applications\Endpoint Security Agent\Logs";

    public override string NameSpace => new Diag.Lib.ObjectName().Namespace;
    protected override string InitialTitle => "Creating views for SEP Blade Av logs";

    protected override CmdResult OnExecute(UserData userData, Message message)
    {
        try {
            // The %SepBlade.Dir.AvLog% token has the same name as the map id that
            // MapIdsSepBlade.Add enqueues for the shared service folder.
            var sources = new List<LogFileSource>
                { new LogFileArchiveFile { File = @"%SepBlade.Dir.AvLog%\tralog.log" } };
            // Viewer: Traffic Log
            var view = CreateViewLogFiles(sources, SepAgentLog.LogType.Traffic, $@"{AvLog}\Traffic Log");
            Enqueue(view.AsSdView(SdCmdId));
            // Viewer: Traffic Log Esa
            view = CreateViewLogFiles(sources, SepAgentLog.LogType.Traffic, $@"{EsaLogs}\Traffic Log");
            // CreateViewLogFiles always stamps SepBlade, so the Esa copy sets its product after
            // creation; both traffic views hold the same sources list.
            view.ProductShortName = ProductShortName.Esa;
            Enqueue(view.AsSdView(SdCmdId));
            // Assigning a new list instead of clearing the old one leaves both traffic views still
            // pointing at tralog.log.
            sources = [new LogFileArchiveFile { File = @"%SepBlade.Dir.AvLog%\processlog.log" } ];
            // Viewer: Process Log
            view = CreateViewLogFiles(sources, SepAgentLog.LogType.Process, $@"{AvLog}\Process Log");
            Enqueue(view.AsSdView(SdCmdId));
            // Viewer: Process Log ESA
            view = CreateViewLogFiles(sources, SepAgentLog.LogType.Process, $@"{EsaLogs}\Process Log");
            view.ProductShortName = ProductShortName.Esa;
            Enqueue(view.AsSdView(SdCmdId));
            
            return CmdResult.Ok();
        }
        catch (System.OperationCanceledException) {
            return CmdResult.Canceled();
        }
        catch (System.Exception e) {
            e.LogDatabase(this);
            return CmdResult.ErrorExceptionReported(e.Message, false);
        }
    }

    private void AddClientManagement(List<LogFileSource> sources)
    {
        const string clientManagement = @"Client Management\";
        sources = [new LogFileArchiveFile { File = @"%SepBlade.Dir.AvLog%\seclog.log" } ];
        // Viewer: Security Log
        var view = CreateViewLogFiles(sources, SepAgentLog.LogType.Security, $@"{ClientUi}{clientManagement}Security Log");
        Enqueue(view.AsSdView(null));
        
        // Viewer: Tamper Protection
        sources = [new LogFileArchiveFile { File = @"%SepAgent.Dir.APPDATA%\Logs\processlog.log" } ];
        view = CreateViewLogFiles(sources, SepAgentLog.LogType.Process, $@"{ClientUi}{clientManagement}Tamper Protection");
        Enqueue(view.AsSdView(SdCmdId));
    }

    private void AddNetwork(List<LogFileSource> sources)
    {
        const string ned = @"Network and Host Exploit Mitigation\";
        // Viewer: Traffic Log
        sources = [new LogFileArchiveFile { File = @"%SepBlade.Dir.AvLog%\tralog.log" } ];
        var view = CreateViewLogFiles(sources, SepAgentLog.LogType.Traffic, $@"{ClientUi}{ned}Traffic Log");
        Enqueue(view.AsSdView(null));
        // Viewer: Packet Log
        sources = [new LogFileArchiveFile { File = @"%SepBlade.Dir.AvLog%\rawlog.log" } ];
        view = CreateViewLogFiles(sources, SepAgentLog.LogType.PackageTraffic, $@"{ClientUi}{ned}Packet Log");
        Enqueue(view.AsSdView(null));
    }

    /// <summary>
    /// Only the log type's enum name is stored, so LogType.Process becomes the string "Process";
    /// the sources list is assigned as passed.
    /// </summary>
    private ViewLogFiles CreateViewLogFiles(List<LogFileSource> sources, SepAgentLog.LogType logType, string path) {
        return new ViewLogFiles {
            ViewType = SdViewType.LogFileParser,
            Path = path,
            ProductShortName = ProductShortName.SepBlade,
            LogType = logType.ToString(),
            Sources = sources
        };
    }
}
