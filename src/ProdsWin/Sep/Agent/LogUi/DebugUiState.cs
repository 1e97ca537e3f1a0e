/*
 * Holds the agent's debug logging choices: client management settings plus an ETW trace, both
 * exposed as reactive properties. Init fills both with defaults for a platform, Clone builds a
 * copy for editing, and IsDebugEnabled reports whether either part is switched on.
 */
using System.Collections.Generic;
using Diag.Collect.Scripts;
using Diag.Collect.Win.Lib;
using Diag.Database.Models.DalreLin;
using static Diag.SdOs;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;


namespace Diag.Collect.Products.Win.Sep.Agent.LogUi
{
    public class DebugUiState : ReactiveObject
    {
        [Reactive] public ClientManagementUi ClientManagementUi { get; set; }
        [Reactive] public EtwTrace EtwTrace { get; set; }

        /// <summary>
        /// True when client logging is on or the trace type is anything but Disabled. Both
        /// properties must be set first, by Init or Clone, or the null dereference throws.
        /// </summary>
        public bool IsDebugEnabled => ClientManagementUi.IsClientLogging || EtwTrace.Type != EtwTrace.TraceType.Disabled;

        public DebugUiState Init(PlatformId platformId)
        {
            ClientManagementUi = new ClientManagementUi().InitForUi();
            EtwTrace = CreateDefaultEtwTrace(platformId);
            return this;
        }

        /// <summary>
        /// Default trace: the session GUIDs read for this platform, information level, WPP logging
        /// without a reboot (the window's Standard choice), and a circular file of 500 MB.
        /// </summary>
        internal static EtwTrace CreateDefaultEtwTrace(PlatformId platformId)
        {
            // This section name is both an archive group and the view's only group, so the view
            // lists the trace session files and not the BinaryFiles group.
            string traceSessionSection = EpAgent.ShortNameStr + ".TraceSession";
            return new EtwTrace()
            {
                Type = EtwTrace.TraceType.Log,
                EtwGuids = SepCtlReader.Read(platformId),
                Level = EtwTrace.TraceLevelType.Information,
                Logging = EtwTrace.LoggingType.Circular,
                MaxFileSizeMb = 500,
                ArchiveGroups = new List<string> { traceSessionSection, EpAgent.ShortNameStr + ".BinaryFiles" },
                Views = new List<ViewArchiveFiles>()
                {
                    new ViewByGroups
                    {
                        ViewType =  SdViewType.ArchiveGroups,
                        Path = EpAgent.BaseView + @"\Files\Product Logging\Trace Session",
                        Groups = new List<string> { traceSessionSection }
                    }
                }
            };
        }

        /// <summary>
        /// Builds a new instance from each part's own Clone, so a dialog can change the copy
        /// without touching this one.
        /// </summary>
        public DebugUiState Clone()
        {
            return new DebugUiState
            {
                ClientManagementUi = ClientManagementUi.Clone(),
                EtwTrace = EtwTrace.Clone()
            };
        }
    }
}
