/*
 * Holds the settings of one product's WPP trace: its type, level, logging mode, file size, flush
 * timer and ETW providers. AddLogActions turns these settings into a LogAction; when tracing is
 * enabled, that action carries an EtwTraceCmd built around this object. LogUiAsStr renders the
 * same settings as readable text.
 */
using System.Text;
using Diag.Collect.LogProd;
using Diag.Collect.Scripts;
using Diag.Collect.Win.LogCmds;
using static Diag.ProductName;
using System.Collections.Generic;

namespace Diag.Collect.Win.Lib
{
    public class EtwTrace
    {
        /// <summary>
        /// Disabled yields an action with no commands; Log and RebootLog differ in title and key,
        /// and only Log lists level, logging type and size in the summary.
        /// </summary>
        public enum TraceType { Disabled, Log, RebootLog }
        public enum TraceLevelType { Information, Verbose }
        public enum LoggingType { Circular, NewFiles }

        public ProductShortName ProductShortName { get; set; }
        public string ArchiveSubDir { get; set; }

        public TraceType Type { get; set; }
        public TraceLevelType Level { get; set; }
        public LoggingType Logging { get; set; }
        /// <summary>
        /// Unlike the two lists below, this one has no initializer, so it must be assigned before
        /// Clone or LogUiAsStr is used.
        /// </summary>
        public List<EtwGuid> EtwGuids { get; set; }

        public List<string> ArchiveGroups { get; set; } = new List<string>();
        public List<ViewArchiveFiles> Views { get; set; } = new List<ViewArchiveFiles>();

        public uint FlushTimerSecs { get; set; }
        public uint MaxFileSizeMb { get; set; }

        /// <summary>
        /// Rebuilt on every read, so it always reflects the current settings.
        /// </summary>
        public string LogUiAsStr => GetAsString();

        //*****************************************************************

        public EtwTrace Clone()
        {
            // EtwGuids are deep-copied, but ArchiveGroups and Views are the same list instances,
            // so editing them in the clone changes the original.
            var x = new EtwTrace()
            {
                ProductShortName = ProductShortName,
                ArchiveSubDir = ArchiveSubDir,
                Type = Type,
                Level = Level,
                Logging = Logging,
                FlushTimerSecs = FlushTimerSecs,
                MaxFileSizeMb = MaxFileSizeMb,
                EtwGuids = new List<EtwGuid>(),
                ArchiveGroups = ArchiveGroups,
                Views = Views,
            };

            foreach (var i in EtwGuids)
                x.EtwGuids.Add(i.Clone());

            return x;
        }

        public void AddLogActions(List<LogAction> logActions, ProductShortName productShortName, string productTitle)
        {
            // The short name is stored on this object before the EtwTraceCmd is built, so the
            // command, which holds this object, sees it.
            ProductShortName = productShortName;
            if (Type == TraceType.Disabled)
            {
                var disabled = "WPP Logging was not enabled";
                // For a short name Abc the key is "Abc.Wpp.Disabled", and the action has a null
                // command list.
                var key = $"{productShortName}.Wpp.Disabled";
                logActions.Add(new LogAction(productShortName, key, disabled, null));
                return;
            }

            var wpp = Type == TraceType.Log ? "WPP Logging" : "WPP Reboot Logging";
            var cmds = new List<ILogCmd>() { new EtwTraceCmd(this, wpp + " for " + productTitle) };
            // The key uses the enum name: Log gives "Abc.Wpp.Log", and RebootLog gives
            // "Abc.Wpp.RebootLog".
            var key1 = $"{productShortName}.Wpp.{Type}";
            logActions.Add(new LogAction(productShortName, key1, wpp, cmds));
        }

        //*****************************************************************
        #region
        string GetAsString()
        {
            var str = new StringBuilder();
            var title = string.Empty;
            switch (Type)
            {
                case TraceType.Disabled: title = "WPP Logging is Disabled"; break;
                case TraceType.Log: title = "WPP Logging is Enabled"; break;
                // The default branch covers RebootLog.
                default: title = "WPP Reboot Logging is Enabled"; break;
            }
            str.AppendLine(title);
            str.AppendLine();

            if (Type == TraceType.Disabled)
                return str.ToString();

            // RebootLog skips the level, logging and size lines and goes straight to the provider
            // lists.
            if (Type == TraceType.Log)
            {
                str.AppendLine($"Trace Level is {Level}");
                str.AppendLine($"Logging Type is {Logging}");
                str.AppendLine($"Max File Size is {MaxFileSizeMb} MB");
                str.AppendLine();
            }

            // Selected providers are listed first, then unselected ones; either section disappears
            // when it has no entries.
            AddGuids(str, true);
            str.AppendLine();
            AddGuids(str, false);

            return str.ToString();
        }

        void AddGuids(StringBuilder str, bool isSelected)
        {
            var guids = EtwGuids.FindAll(p => p.IsSelected == isSelected);
            if (guids.Count == 0)
                return;

            var title = string.Empty;
            // With 3 providers and 3 selected, the first call writes "All guids were selected" and
            // the second returns early. With 2 of 3 selected, the sections read "Some guids were
            // selected" and "Some guids were not selected". With none selected, only "No guids
            // were selected" appears.
            if (guids.Count == EtwGuids.Count)
                title = isSelected ? "All guids were selected" : "No guids were selected";
            else
                title = isSelected ? "Some guids were selected" : "Some guids were not selected";

            str.AppendLine(title);
            str.AppendLine();

            title = isSelected ? "selected" : "not selected";
            str.AppendLine("WPP Guids that were " + title + ":");
            str.AppendLine();

            foreach (var i in guids)
                str.AppendLine($"{i.Name} : {i.Guid}");
        }
        #endregion
    }
}
