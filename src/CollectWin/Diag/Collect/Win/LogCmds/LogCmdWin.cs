namespace Diag.Collect.Win.LogCmds
{
    using System;
    using System.Reactive.Concurrency;
    using ReactiveUI;
    using Diag.Collect.LogProd;
    using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;

    /// <summary>
    /// Base for the Windows commands, adding the UI thread hop needed to update their display
    /// text.
    /// </summary>
    public abstract class LogCmdWin : LogCmd
    {
        protected LogCmdWin()
        {
        }

        protected LogCmdWin(StageType stage, string purpose)
            : base(stage, purpose)
        {
        }

        protected void UpdateDescription(string description, bool isSilent)
        {
            // Silent runs skip the dispatcher call entirely.
            if (isSilent) return;

            // LogCmdUi is bound to the WPF view, so its Description must be changed on the UI
            // thread: ReactiveUI's main thread scheduler, the WPF dispatcher.
            RxApp.MainThreadScheduler.Schedule(
                new Action(
                    () =>
                    {
                        this.LogCmdUi.Description = description;
                    }));
        }
    }
}
