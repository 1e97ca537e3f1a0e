/*
 * Builds the right-pane grid for one directory: a row for each subdirectory, then a row for each
 * file, all taken from the user's database file. The public CreateDataTable opens a reader,
 * queries FsDir and FsFile records by ParentId, and fills the nine columns that the private
 * CreateDataTable overload defines. Cells are written by index, so the column order there and in
 * both fill loops must stay the same. The Name column is drawn through the template from
 * CreateNameColumn.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.FileSystem;
using Realms;


namespace Diag.Ui.CustomControls
{
	public class DirExpTreeDetail : ExpTreeDetail
	{
		/// <summary>
		/// Null stands for the top of the tree; it then gives an empty parent Id and the grid name
		/// "Computer".
		/// </summary>
		private FsDir? _fsDir;

		public override string ViewPath
		{
			get
			{
				return "DirExpTreeDetail ViewPath";
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="userData">User data.</param>
		/// <param name="fsDir">File system directory.</param>
		public DirExpTreeDetail(UserData userData, FsDir? fsDir) : base(userData)
        {
			this._fsDir = fsDir;
		}

		/// <summary>
		/// Creates Database file of directories and files in a specific directory.
		/// </summary>
		/// <param name="name">Table name string.</param>
		public override DataTable CreateDataTable(string name)
        {
			// With no directory, the empty Id matches entries whose ParentId is empty.
			string dirId = _fsDir == null ? string.Empty : _fsDir.Id;

			// Right pane data grid data.
			var dataTable = CreateDataTable();

			// All queries run and their rows are copied into the table inside this block, before
			// the reader is disposed.
			using (var dbReader = this.UserData.DbFile.GetDbReader())
			{

				#region Add all directories

				// Directories are added before files and each group is sorted by name, so all
				// folders come first in the grid.
				var dirs = dbReader.All<FsDir>()
					.Filter("ParentId == $0", dirId)
					.OrderBy(p => p.Name);

				foreach (var dir in dirs)
				{
					// Directory rows put 0 in Size and empty strings in the version columns, so
					// every cell has a value.
					var dataRow = dataTable.NewRow();

					// Name.
					dataRow[0] =  new ImageWithName("Directory.png", dir.Name!, this.UserData);
					// Attributes
					dataRow[1] = dir.Attributes;
					// Size.
					dataRow[2] = 0;
					// Extension.
					dataRow[3] = string.Empty;
					// Created.
					dataRow[4] = dir.Created;
					// Last Modified.
					dataRow[5] = dir.Modified;
					// File Version
					dataRow[6] = string.Empty;
					// File Description.
					dataRow[7] = string.Empty;
					// File Company
					dataRow[8] = string.Empty;

					dataTable.Rows.Add(dataRow);

				}

				#endregion Add all directories

				#region Add all files

				var files = dbReader.All<FsFile>()
					.Filter("ParentId == $0", dirId)
					.OrderBy(p => p.Name);

				foreach (var file in files)
				{
					// The version record is looked up under the file's own Id; a null result is
					// handled where the version columns are filled.
					var fileVersion = dbReader.Find<FsFileVersion>(file.Id);
					var bitmap = file.IsArchived == true ? "FileArchived.png" : "FileNotArchived.png";
					// An archive error overrides the archived icon. For example, IsArchived true
					// with IsArchiveError true gives "FileArchivedError.png".
					if (file.IsArchiveError == true)
					{
						bitmap = "FileArchivedError.png";
					}

					ImageWithName imageWithName;

					if (file.IsArchived == true)
                    {
						imageWithName = new ImageWithTextFile(bitmap, file!, this.UserData);
					}
                    else
                    {
						// This branch does not use the chosen bitmap, so an unarchived file always
						// shows "FileNotArchived.png", even when its error flag is set.
						imageWithName = new ImageWithNoContent("FileNotArchived.png", file!, this.UserData);
                    }

					var row = dataTable.NewRow();
					// Name.
					row[0] = imageWithName;
					// Attributes.
					row[1] = file.Attributes;
					// Size.
					row[2] = file.Size;
					// Extension.
					row[3] = file.Extension;
					// Created.
					row[4] = file.Created;
					// Last Modified.
					row[5] = file.Modified;
					// File Version
					if (fileVersion != null)
                    {
						// Version, description and company are filled only when a version record
						// exists.
						row[6] = fileVersion.Version;
						// File Description
						row[7] = fileVersion.Description;
						// Company
						row[8] = fileVersion.CompanyName;
					}
					else
					{
						// Files without a version record get empty strings, the same as directory
						// rows.
						row[6] = string.Empty;
						row[7] = string.Empty;
						row[8] = string.Empty;
					}

					dataTable.Rows.Add(row);
				}

				#endregion
			}

			return dataTable;
		}

		/// <summary>
		/// Defines the nine columns, indexed 0 to 8, that both fill loops write into.
		/// </summary>
		private DataTable CreateDataTable()
		{
			// V5.1.18. Use the Dir name to create the grid name.
			var dirName = _fsDir?.Name ?? "Computer";

			// The grid name comes from the directory name, for example "DirExpTreeDetail:
			// Windows", or from "Computer" when there is none.
			var dataTable = new DataTable("DirExpTreeDetail: " + dirName)
			{
				Columns =
				{
					new DataColumn("Name", typeof(ImageWithName)).SetDbColumn(new DbColumn("Name", "Name", true)).SetDataTemplate(CreateNameColumn()),
					new DataColumn("Attributes", typeof(string)).SetDbColumn(new DbColumn("Attributes", "Attributes", true)),
					new DataColumn("Size", typeof(int)).SetDbColumn(new DbColumn("Size", "Size", true)),
					new DataColumn("Extension", typeof(string)).SetDbColumn(new DbColumn("Extension", "Extension", true)),
					new DataColumn("Created", typeof(string)).SetDbColumn(new DbColumn("Created", "Created", true)),
					new DataColumn("Last Modified", typeof(string)).SetDbColumn(new DbColumn("Last Modified", "Last Modified", true)),
					new DataColumn("File Version", typeof(string)).SetDbColumn(new DbColumn("File Version", "File Version", true)),
					new DataColumn("File Description", typeof(string)).SetDbColumn(new DbColumn("File Description", "File Description", true)),
					new DataColumn("Company", typeof(string)).SetDbColumn(new DbColumn("Company", "Company", true))
				}
			};
			return dataTable;
		}

		/// <summary>
		/// Creates a DataTemplate for the column describing name as an image and text.
		/// </summary>
		/// <returns>DataTemplate describing name as an image and text.</returns>
		internal static DataTemplate CreateNameColumn()
		{
			// The parent template.
			var parentTemplate = new DataTemplate();

			// The template.
			var templateFactory = new FrameworkElementFactory(typeof(StackPanel));
			templateFactory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
			// A horizontal StackPanel is the root, so the icon and the text sit side by side in
			// one cell.
			parentTemplate.VisualTree = templateFactory;

			// The image.
			var image = new FrameworkElementFactory(typeof(Image));
			// The icon is fixed at 16 by 16 whatever the size of its source image.
			image.SetValue(Image.WidthProperty, 16.0);
			image.SetValue(Image.HeightProperty, 16.0);
			// The bindings resolve against the cell's ImageWithName, which therefore must expose
			// Source and Name properties.
			image.SetBinding(Image.SourceProperty, new System.Windows.Data.Binding("Source"));
			templateFactory.AppendChild(image);

			// The text.
			var text = new FrameworkElementFactory(typeof(TextBlock));
			text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Name"));
			templateFactory.AppendChild(text);

			return parentTemplate;
		}
	}

}
