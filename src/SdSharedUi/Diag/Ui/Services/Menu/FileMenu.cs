/*
 * Builds the File menu holding only Open, returned as a one-item list of top-level menus.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace Diag.Ui.Services.Menu
{
    /// <summary>
    /// Creates the File menu of the main window.
    /// </summary>
    public static class FileMenu
    {
        public const string Name = "File";

        public static List<MenuItem> Create()
        {
            var fileMenu = new MenuItem
            {
                Name = Name,
                Header = Name
            };

            // OpenSdz3File finds this item through MenuService at "File\Open", which needs both
            // names kept.
            MenuLib.AddMenuItems(fileMenu, new List<MenuItem> { new OpenReportMenu() });

            return new List<MenuItem> { fileMenu };
        }
    }
}
