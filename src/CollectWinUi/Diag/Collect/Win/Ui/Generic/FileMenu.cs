using System.Collections.Generic;
using System.Windows.Controls;
using Diag.Ui.Services.Menu;

namespace Diag.Collect.Win.Ui.Generic
{
    /// <summary>
    /// Creates the File menu of the collector's main window; its Open entry is found by others as
    /// "File\Open".
    /// </summary>
    public static class FileMenu
    {
        public const string Name = "File";

        public static List<MenuItem> Create()
        {
            var fileMenu = new MenuItem()
            {
                Name = Name,
                Header = Name
            };

            MenuLib.AddMenuItems(fileMenu, new List<MenuItem>() { new OpenReportMenu() });

            return new List<MenuItem>() { fileMenu };
        }
    }
}
