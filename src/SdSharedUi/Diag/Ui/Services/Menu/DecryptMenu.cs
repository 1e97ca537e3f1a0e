using System;
using System.Windows.Controls;
using Diag.Ui.Dialogs;
using ReactiveUI;

namespace Diag.Ui.Services.Menu
{
    /// <summary>
    /// Help entry that shows the decryption dialog; DecryptUi names it "Help -> Decryption Service".
    /// </summary>
    public class DecryptMenu : MenuItem
    {
        public const string LtId = "Decryption Service";

        public DecryptMenu()
        {
            Name = LtId.TrimAllWhitespace();
            Header = LtId;
            // Once, as the menu is made: the dialog's source follows the network this runs on.
            DecryptSource.SetSource();
            Command = ReactiveCommand.Create<System.Reactive.Unit>(p =>
            {
                var showDecrypt = new ShowDecrypt();
                showDecrypt.ShowDialog();
            });
        }
    }
}
