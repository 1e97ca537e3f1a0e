using Diag.Database;
using Diag.Database.Models.FileSystem;
using Diag.Database.Models.Sep;
using Diag.Lib;
using Realms;
using System.Linq;

namespace Diag.Ui.CustomControls
{
	/// <summary>
	/// File and Directory explorer tree item for Control Current database.
	/// </summary>
	public class CcDbExpTreeItem : ExpTreeItem
	{
		private SepAgentCcPath _ccPath;

		/// <summary>
		/// Access to file or directory path.
		/// </summary>
		public override string Path
		{
			get
			{
				return _ccPath.Path;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ccPath">Control Current path.</param>
		public CcDbExpTreeItem(SepAgentCcPath ccPath)
		{
			_ccPath = ccPath;
			Name = _ccPath.Name;
		}

		/// <summary>
		/// Fills child items of a tree item.
		/// </summary>
		/// <param name="dbReader">Database reader.</param>
		/// <param name="userData">User data.</param>
		/// <returns>This object.</returns>
		public override ExpTreeItem FillChildItems(IDbReader dbReader, UserData userData)
		{
			// Children are loaded once. Later expansions return the cached list until IsItemsSet
			// is cleared.
			if (IsItemsSet == true)
			{
				return this;
			}

			Items.Clear();
			// Root paths are stored with an empty ParentId, so a null Id is mapped to the empty
			// string to query the same way.
			var pid = _ccPath.Id == null ? string.Empty : _ccPath.Id;

			var childPaths = dbReader
				.All<SepAgentCcPath>()
				.Filter("ParentId == $0", pid)
				.OrderBy(p => p.OrderedIndex);

			foreach (var childPath in childPaths)
			{
				// The decryption key is passed with the null-forgiving operator, so UserData must
				// hold a key before any node is expanded.
				var item = new CcDbExpTreeItem(SepAgentCcPath.Create(childPath, userData.DecryptionKey!));

				var grandchildPaths = dbReader
					.All<SepAgentCcPath>()
					.Filter("ParentId == $0", childPath.Id);

				if (grandchildPaths.Any())
				{
					// This placeholder gives the node an expander. It is dropped by Items.Clear
					// when this child's own FillChildItems runs.
					item.Items.Add(new DummyChild());
				}

				Items.Add(item);
			}


			IsItemsSet = true;
			return this;
		}

		/// <summary>
		/// Fills top level items.
		/// </summary>
		/// <param name="dbReader">Database reader.</param>
		/// <param name="userData">User data.</param>
		/// <returns>Top level item.</returns>
		public override ExpTreeItem FillTopLevel(IDbReader dbReader, UserData userData)
		{
			if (IsItemsSet == true)
			{
				return this;
			}

			Items.Clear();

			// Roots are the rows whose ParentId is the empty string.
			var childPaths = dbReader
				.All<SepAgentCcPath>()
				.Filter("ParentId == ''")
				.OrderBy(p => p.OrderedIndex);

			foreach (var childPath in childPaths)
			{
				var item = new CcDbExpTreeItem(SepAgentCcPath.Create(childPath, userData.DecryptionKey!));

				var grandchildPaths = dbReader
					.All<SepAgentCcPath>()
					.Filter("ParentId == $0", childPath.Id);

				if (grandchildPaths.Any())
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
		/// <param name="userData">User data.</param>
		/// <returns>Detail object.</returns>
		public override ExpTreeDetail CreateDetails(UserData userData)
		{
			return new CcDbExpTreeDetail(userData, _ccPath);
		}

	}
}
