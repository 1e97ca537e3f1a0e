using System.Collections.Generic;
using System.Reactive;
using System.Windows.Controls;

using ReactiveUI;


namespace Diag.Ui.CustomControls
{
	/// <summary>
	/// Context menu for directory explorer.
	/// </summary>
	public class DirExpTreeContextMenu : ReactiveObject
	{
		private ExplorerVm _explorerVm;

		/// <summary>
		/// ExportFilesCmd is read when Create runs. Assign it first, because later assignments do
		/// not reach menu items already built.
		/// </summary>
		public ReactiveCommand<Unit, Unit> ExportFilesCmd { get; set; }
		public ReactiveCommand<Unit, Unit> ExportDirsCmd { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="explorerVm">Explorer view model.</param>
		public DirExpTreeContextMenu(ExplorerVm explorerVm)
		{
		}

		/// <summary>
		/// Creates context menu.
		/// </summary>
		/// <returns>Context menu items.</returns>
		public IEnumerable<MenuItem> Create()
		{
			// Only the export-files entry is built.
			var items = new List<MenuItem>();

			// Export Files.
			var exportFilesItem = new MenuItem()
			{
				Header = "Export files...",
				Command = ExportFilesCmd
			};

			items.Add(exportFilesItem);

			return items;
		}
	}
}
