using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.FileSystem;
using Diag.Database.Models.Syvenor;
using Realms;


namespace Diag.Ui.CustomControls
{
	/// <summary>
	/// Directory grid that also shows per-file DEF flags. Columns 1 to 5 come from the
	/// SyvenorDefFile matched by file Id.
	/// </summary>
	public class DefExpTreeDetail : ExpTreeDetail
	{
		private FsDir? _fsDir;

		private string _productShortNameStr;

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
		/// <param name="productShortNameStr">Product short name string.</param>
		public DefExpTreeDetail(UserData userData, FsDir? fsDir, string productShortNameStr) : base(userData)
		{
			_fsDir = fsDir;
			_productShortNameStr = productShortNameStr;
		}

		/// <summary>
		/// Creates Database file of directories and files in a specific directory.
		/// </summary>
		/// <param name="name">Table name string.</param>
		public override DataTable CreateDataTable(string name)
        {
			// With no directory, the empty parent id lists the top-level entries.
			string dirId = _fsDir == null ? string.Empty : _fsDir.Id;

			// Right pane data grid data.
			var dataTable = CreateDataTable();

			using (var dbReader = this.UserData.DbFile.GetDbReader())
			{

				#region Add all directories

				var dirs = dbReader.All<FsDir>()
					.Filter("ParentId == $0", dirId)
					.OrderBy(p => p.Name);

				foreach (var dir in dirs)
				{
					// Directories carry no DEF data, so their flag columns are false and their
					// size is 0.
					var dataRow = dataTable.NewRow();
					// Name.
					dataRow[0] = new ImageWithName("Directory.png", dir.Name!, this.UserData);
					// In Dir
					dataRow[1] = false;
					// In Cat.
					dataRow[2] = false;
					// In Grd.
					dataRow[3] = false;
					// Required
					dataRow[4] = false;
					// Hash Status
					dataRow[5] = string.Empty;
					// Attributes.
					dataRow[6] = dir.Attributes;
					// Size.
					dataRow[7] = 0;
					// Extension.
					dataRow[8] = string.Empty;
					// Created.
					dataRow[9] = dir.Created;
					// Last Modified.
					dataRow[10] = dir.Modified;
					// File Version
					dataRow[11] = string.Empty;
					// File Description.
					dataRow[12] = string.Empty;
					// Company
					dataRow[13] = string.Empty;

					dataTable.Rows.Add(dataRow);
				}

				#endregion Add all directories

				#region Add all files

				var files = dbReader.All<FsFile>()
					.Filter("ParentId == $0", dirId)
					.OrderBy(p => p.Name);

				// DEF file System files indexed by Id.
				var syvenorDefFilesMap = CreateSyvenorDefFiles(dbReader);

				foreach (var file in files)
				{
					var fileVersion = dbReader.Find<FsFileVersion>(file.Id);
					
					// The error icon overrides the archived icon. Unarchived files always use
					// "FileNotArchived.png", so the error icon only shows on archived files.
					var bitmap = file.IsArchived == true ? "FileArchived.png" : "FileNotArchived.png";
					if (file.IsArchiveError == true)
					{
						bitmap = "FileArchivedError.png";
					}

					ImageWithName imageWithName;
					if (file.IsArchived == true)
                    {
						imageWithName = new ImageWithTextFile(bitmap, file, this.UserData);
					}
                    else
                    {
						imageWithName = new ImageWithNoContent("FileNotArchived.png", file, this.UserData);
                    }

					var dataRow = dataTable.NewRow();
					// Name.
					dataRow[0] = imageWithName;
						
					// DEF (Diag Executable File) is stored as a file in File System database.
					// Only files specified in a DEF file have its (is it) details.
					// So, each file would have additional attributes.
					// Find a matching DEF file to get those attributes.
					SyvenorDefFile? syvenorDefFile = null;
					// Each DEF entry is matched at most once. Removing it leaves only the entries
					// not yet matched to a file.
					if (syvenorDefFilesMap.TryGetValue(file.Id!, out syvenorDefFile) == true)
					{
						syvenorDefFilesMap.Remove(file.Id!);
					}

					// In Dir.
					dataRow[1] = syvenorDefFile?.IsInDir ?? false;
					// In Cat.
					dataRow[2] = syvenorDefFile?.IsInCat ?? false;
					// In Grd.
					dataRow[3] = syvenorDefFile?.IsInGrd ?? false;
					// Required
					dataRow[4] = syvenorDefFile?.IsRequired ?? false;
					// Hash Status
					dataRow[5] = syvenorDefFile?.FileHashStatus;
					// Attributes.
					dataRow[6] = file.Attributes;
					// Size.
					dataRow[7] = file.Size;
					// Extension.
					dataRow[8] = file.Extension;
					// Created.
					dataRow[9] = file.Created;
					// Last Modified.
					dataRow[10] = file.Modified;
					// File Version
					dataRow[11] = fileVersion?.Version;
					// File Description
					dataRow[12] = fileVersion?.Description;
					// Company
					dataRow[13] = fileVersion?.CompanyName;

					dataTable.Rows.Add(dataRow);
				}

				#endregion
			}

			return dataTable;
		}

		/// <summary>
		/// Creates a map of DEF file system files indexed by file system file database Id.
		/// </summary>
		/// <param name="dbReader">Database reader.</param>
		/// <returns>Map of DEF file system files indexed by file system file database Id.</returns>
		private Dictionary<string, SyvenorDefFile?> CreateSyvenorDefFiles(IDbReader dbReader)
		{
			var list = new Dictionary<string, SyvenorDefFile?>();
			if (_fsDir == null)
			{
				return list;
			}
			var defId = CreateSyvenorDefId();

			var defs = dbReader.All<SyvenorDefFile>()
				.Filter("SyvenorDefId == $0", defId);
			foreach (var def in defs)
			{
				// Dictionary.Add throws if two rows of the same DEF share a FileId.
				list.Add(def.FileId, def);
			}

			return list;
		}

		/// <summary>
		/// Creates DEF Id based on product and files directory names.
		/// </summary>
		private string CreateSyvenorDefId()
        {
			// A path ending in a separator yields an empty name here.
			var filesDirName = Path.GetFileName(_fsDir!.Path);
			var productDirName = Path.GetFileName(Path.GetDirectoryName(_fsDir.Path));
			// Example: short name "Sp" and path "C:\Data\Prod1\Files" give "Sp.Prod1.Files".
			return _productShortNameStr + "." + productDirName + "." + filesDirName;
		}

		private DataTable CreateDataTable()
		{
			// V5.1.18. Use the Dir name to create the grid name.
			var dirName = _fsDir?.Name ?? "Computer";

			// Column order must match the row indices used in CreateDataTable(string): 0 is Name,
			// 6 is Attributes, 13 is Company.
			var dataTable = new DataTable("DirExpTreeDetail: " + dirName)
			{
				Columns =
				{
					new DataColumn("Name", typeof(ImageWithName)).SetDbColumn(new DbColumn("Name", "Name", true)).SetDataTemplate(CreateNameColumn()),
					new DataColumn("In Dir", typeof(bool)).SetDbColumn(new DbColumn("In Dir", "In Dir", true)),
					new DataColumn("In Cat", typeof(bool)).SetDbColumn(new DbColumn("In Cat", "In Cat", true)),
					new DataColumn("In Grd", typeof(bool)).SetDbColumn(new DbColumn("In Grd", "In Grd", true)),
					new DataColumn("Required", typeof(bool)).SetDbColumn(new DbColumn("Required", "Required", true)),
					new DataColumn("Hash Status", typeof(string)).SetDbColumn(new DbColumn("Hash Status", "Hash Status", true)),
					new DataColumn("Attributes", typeof(string)).SetDbColumn(new DbColumn("Attributes", "Attributes", true)),
					new DataColumn("Size", typeof(int)).SetDbColumn(new DbColumn("Size", "Size", true)),
					new DataColumn("Extension", typeof(string)).SetDbColumn(new DbColumn("Extension", "Extension", true)),
					new DataColumn("Created", typeof(string)).SetDbColumn(new DbColumn("Created", "Created", true)),
					new DataColumn("Last Modified", typeof(string)).SetDbColumn(new DbColumn("Last Modified", "Last Modified", true)),
					new DataColumn("File Version", typeof(string)).SetDbColumn(new DbColumn("File Version", "File Version", true)),
					new DataColumn("File Description", typeof(string)).SetDbColumn(new DbColumn("File Description", "File Description", true)),
					new DataColumn("Company", typeof(string)).SetDbColumn(new DbColumn("Company", "Company", true)),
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
			parentTemplate.VisualTree = templateFactory;

			// The image.
			var image = new FrameworkElementFactory(typeof(Image));
			// Icons are drawn at a fixed 16 by 16 size.
			image.SetValue(Image.WidthProperty, 16.0);
			image.SetValue(Image.HeightProperty, 16.0);
			// The bound cell value must expose Source and Name properties, as ImageWithName is
			// used here.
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
