/*
 * Holds the observable display state of one log command, with change notifications raised by the
 * [Reactive] setters.
 */
using System.Text.Json.Serialization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.LogProd
{
    public class LogCmdUi : ReactiveObject
    {
        [Reactive] public string Description { get; set; }
        [Reactive] public bool HasRun { get; set; }
        [Reactive] public bool HasNotRun { get; set; }
        [Reactive] public bool IsRunning { get; set; }

        public LogCmdUi()
        {
        }

        public LogCmdUi(string description)
        {
            Description = description;
            // A new command starts as not run, and LogAction passes the command's purpose in as
            // the description.
            HasNotRun = true;
        }
    }
}
