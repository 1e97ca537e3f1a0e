/*
 * Supplies the startup machine id from SdGuid and sets the application title and top-level menus.
 */
using DynamicData;

using Diag.Lib;
using static Diag.Properties;
using Diag.Ui.Services.Menu;

namespace Diag.Collect.Win.Start {
    internal class WinStartup : Startup {
        protected override string CreateMachineId() {
			return SdGuid.Guid(true); 
        }

        public void InitUi() {
            Current.AppTitle = Current.ToolName;

			// Items are appended to any existing ones: File entries first, then SdWinHelpMenu's.
			MenuService.Current.Items.AddRange(FileMenu.Create());
			MenuService.Current.Items.AddRange(SdWinHelpMenu.Create());
        }
    }
}
