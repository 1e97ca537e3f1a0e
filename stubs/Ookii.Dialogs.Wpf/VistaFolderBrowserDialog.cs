// Stand-in for Ookii.Dialogs.Wpf.VistaFolderBrowserDialog (package not served here): the folder
// picker over WPF's own Microsoft.Win32.OpenFolderDialog.
using System;
using Microsoft.Win32;

namespace Ookii.Dialogs.Wpf
{
    public class VistaFolderBrowserDialog
    {
        /// <summary>Shown as the dialog's title.</summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>The folder the dialog opens in, and after OK the folder picked.</summary>
        public string SelectedPath { get; set; } = string.Empty;

        /// <summary>Kept for the callers: like the Vista-style dialog, browsing is not limited to it.</summary>
        public Environment.SpecialFolder RootFolder { get; set; } = Environment.SpecialFolder.Desktop;

        public bool? ShowDialog()
        {
            var dialog = new OpenFolderDialog { Multiselect = false };
            if (!string.IsNullOrEmpty(Description))
                dialog.Title = Description;
            if (!string.IsNullOrEmpty(SelectedPath))
                dialog.InitialDirectory = SelectedPath;

            var result = dialog.ShowDialog();
            if (result == true)
                SelectedPath = dialog.FolderName;
            return result;
        }
    }
}
