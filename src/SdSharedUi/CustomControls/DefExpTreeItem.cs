namespace Diag.Ui.CustomControls
{
	using System.Linq;

	using Diag.Database;
	using Diag.Database.Models.FileSystem;
	using Diag.Lib;
	using Realms;

	/// <summary>
	/// File and Directory explorer tree item.
	/// </summary>
	public class DefExpTreeItem : ExpTreeItem
	{
		private FsDir _fsDir;

		private string _productShortNameStr;

		/// <summary>
		/// Access to file or directory path.
		/// </summary>
		public override string Path
		{
			get
			{
				return _fsDir.Path;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="fsDir">File system directory.</param>
		/// <param name="productShortNameStr">Product short name string.</param>
		public DefExpTreeItem(FsDir fsDir, string productShortNameStr)
		{
			_fsDir = fsDir;
			Name = _fsDir.Name;
			_productShortNameStr = productShortNameStr;
		}

		/// <summary>
		/// Fills child items of a tree item.
		/// </summary>
		/// <param name="dbReader">to get database file system</param>
		/// <returns>this</returns>
		public override ExpTreeItem FillChildItems(IDbReader dbReader, UserData userData)
		{
			if (IsItemsSet == true)
			{
				return this;
			}

			Items.Clear();
			// A null Id is mapped to the empty string, the same key used for root entries.
			var dirId = _fsDir.Id == null ? string.Empty : _fsDir.Id;

			foreach (var dir in dbReader.All<FsDir>().Filter("ParentId == $0", dirId).OrderBy(p => p.Name))
			{
				var name = System.IO.Path.GetFileName(dir.Path);

				// Freeze keeps a read-only snapshot so the item does not hold a live Realm object
				// from this reader.
				var item = new DefExpTreeItem(dir.Freeze(), _productShortNameStr);
				// Only subdirectories decide the expander. A folder holding just files shows none.
				if (dbReader.All<FsDir>().Any(p => p.ParentId == dir.Id))
				{
					item.Items.Add(new DummyChild());
				}

				Items.Add(item);
			}

			IsItemsSet = true;
			return this;
		}

		/// <summary>
		/// Fills to items property.
		/// </summary>
		/// <param name="dbReader">data base reader for getting database</param>
		/// <returns>the FsDirExpTreeItem</returns>
		public override ExpTreeItem FillTopLevel(IDbReader dbReader, UserData userData)
		{
			// Top-level items are reused once filled.
			if (IsItemsSet == true)
			{
				return this;
			}

			Items.Clear();
			// The root Id is recomputed from the path and the database platform id, and it
			// overwrites the stored one. DbFile must implement IDatabaseSystem or the cast throws.
			_fsDir.Id = _fsDir.Path.Sha256OsId(((IDatabaseSystem)userData.DbFile).PlatformId);

			foreach (var dir in dbReader.All<FsDir>().Filter("ParentId == $0", _fsDir.Id).OrderBy(p => p.Name))
			{
				var name = System.IO.Path.GetFileName(this.Path);
				var item = new DefExpTreeItem(dir.Freeze(), _productShortNameStr);
				if (dbReader.All<FsDir>().Any(p => p.ParentId == dir.Id))
				{
					item.Items.Add(new DummyChild());
				}

				Items.Add(item);
			}

			return this;
		}

		/// <summary>
		/// Creates a tree item's detail object.
		/// </summary>
		/// <param name="userData">for encryption key and database file</param>
		/// <returns>the detail object</returns>
		public override ExpTreeDetail CreateDetails(UserData userData)
		{
			return new DefExpTreeDetail(userData, _fsDir, _productShortNameStr);
		}
	}
}
