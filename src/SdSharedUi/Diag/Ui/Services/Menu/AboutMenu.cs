/*
 * Adds a Help entry whose command shows the about box modally, a new dialog on each run.
 */
using System;
using System.Windows.Controls;
using Diag.Ui.Dialogs;
using ReactiveUI;

namespace Diag.Ui.Services.Menu
{
    /// <summary>
    /// Help entry that shows the about box.
    /// </summary>
    public class AboutMenu : MenuItem
    {
        public const string LtId = "About";

        public AboutMenu()
        {
            // Find matches path parts by Name, so this entry is found as "About".
            Name = LtId.TrimAllWhitespace();
            Header = LtId;
            Command = ReactiveCommand.Create<System.Reactive.Unit>(p =>
            {
                var showAbout = new ShowAbout();
                showAbout.ShowDialog();
            });
        }
    }
}
