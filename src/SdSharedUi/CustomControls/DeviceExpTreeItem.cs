using System.Data;
using System.Linq;

using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.Win;


namespace Diag.Ui.CustomControls
{
	/// <summary>
	/// Tree item for setup devices.
	/// </summary>
	public class DeviceExpTreeItem : ExpTreeItem
	{
		/// <summary>
		/// An item wraps either a hardware class or a device, depending on the constructor used.
		/// The other field stays null.
		/// </summary>
		private WinHwClass? _winHwClass;
		private WinHwDevice? _winHwDevice;

		public override string Path
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="winHwClass">Hardware class.</param>
		public DeviceExpTreeItem(WinHwClass winHwClass)
		{
			_winHwClass = winHwClass;
			Name = winHwClass.Name;
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="winHwDevice">Hardware device.</param>
		public DeviceExpTreeItem(WinHwDevice winHwDevice)
		{
			_winHwDevice = winHwDevice;
			// Device nodes are labelled with their device id.
			Name = winHwDevice.DeviceId;
		}

		/// <summary>
		/// Fills child items of this tree item.
		/// </summary>
		/// <param name="dbReader">Database reader.</param>
		/// <param name="userData">User data.</param>
		/// <returns>This object.</returns>
		public override ExpTreeItem FillChildItems(IDbReader dbReader, UserData userData)
		{
			// Device nodes have no class, so they never get children.
			if (IsItemsSet == true || _winHwClass == null)
			{
				return this;
			}

			// Clear the current list.
			this.Items.Clear();

			// Fill list.
			FillFromWinHwClass(dbReader);

			IsItemsSet = true;
			return this;
		}

		/// <summary>
		/// Fills top level items.
		/// </summary>
		/// <param name="dbReader">Database reader.</param>
		/// <param name="userData">User data.</param>
		/// <returns>This object.</returns>
		public override ExpTreeItem FillTopLevel(IDbReader dbReader, UserData userData)
		{
			if (IsItemsSet == true)
			{
				return this;
			}

			Items.Clear();

			// Enumerate hardware classes.
			foreach (var winHwClass in dbReader.All<WinHwClass>().OrderBy(p => p.Name))
			{
				// Items hold clones of the class rows rather than the query results themselves.
				var item = new DeviceExpTreeItem(winHwClass.Clone());
				// The expander appears only if some device references this class Guid.
				if (dbReader.All<WinHwDevice>().Any(p => p.WinHwClassGuid == winHwClass.Guid))
				{
					item.Items.Add(new DummyChild());
				}

				Items.Add(item);
			}

			return this;
		}

		/// <summary>
		/// Creates detail object.
		/// </summary>
		/// <param name="userData">User data.</param>
		/// <returns>Detail object.</returns>
		public override ExpTreeDetail CreateDetails(UserData userData)
		{
			// Enumerate devices detail when a device is selected.
			return new DeviceExpTreeDetail(userData, _winHwDevice);
		}

		/// <summary>
		/// Fills item form WinHwClass.
		/// </summary>
		/// <param name="dbReader">Database reader.</param>
		private void FillFromWinHwClass(IDbReader dbReader)
		{
			// A null Guid is mapped to the empty string, so it matches devices stored with an
			// empty class guid.
			var id = _winHwClass!.Guid == null ? string.Empty : _winHwClass.Guid;

			var q =
				from device in dbReader.All<WinHwDevice>()
				where device.WinHwClassGuid == id
				orderby device.DeviceId
				select device;

			foreach (var element in q)
			{
				var item = new DeviceExpTreeItem(element.Clone());
				Items.Add(item);
			}
		}
	}
}
