using System;
using System.Windows.Controls;
using Diag.Ui.Dialogs;
using ReactiveUI;

namespace Diag.Ui.Services.Menu
{
    /// <summary>
    /// Help entry that shows the decryption dialog.
    /// </summary>
    public class DecryptMenu : MenuItem
    {
        public const string LtId = "Decryption";

        public DecryptMenu()
        {
            Name = LtId.TrimAllWhitespace();
            Header = LtId;
            Command = ReactiveCommand.Create<System.Reactive.Unit>(p =>
            {
                var showDecrypt = new ShowDecrypt();
                showDecrypt.ShowDialog();
            });
        }
    }
}
