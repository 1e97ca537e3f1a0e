/*
 * Builds a two-column Name/Value table describing one hardware device for the explorer's detail
 * pane. CreateDataTable makes the empty table through CreateNewDataTable, then appends one row per
 * attribute through AddRow in a fixed order, which is the order the grid shows. Only the device
 * object handed to the constructor is read; no database reader is opened.
 */
using System;
using System.Data;

using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Database.Models;

namespace Diag.Ui.CustomControls
{
	public class DeviceExpTreeDetail : ExpTreeDetail
	{
		/// <summary>
		/// Null when DeviceExpTreeItem built this from a hardware class node, because only its
		/// device constructor sets the device it passes here.
		/// </summary>
		private WinHwDevice? _winHwDevice;

		public override string ViewPath
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="userData">User data.</param>
		/// <param name="winHwDevice">Hardware device.</param>
		public DeviceExpTreeDetail(UserData userData, WinHwDevice? winHwDevice) : base(userData)
        {
			_winHwDevice = winHwDevice;
		}

		/// <summary>
		/// Creates Hardware device attribute table.
		/// </summary>
		/// <param name="name">Table name string.</param>
		public override DataTable CreateDataTable(string name)
		{
			// The name argument only becomes part of the table name; it is not a row.
			var dt = CreateNewDataTable(name);
			AddRow(dt, "Device ID", _winHwDevice?.DeviceId);
			AddRow(dt, "Device Address", _winHwDevice?.DeviceAddress);
			AddRow(dt, "Bus#", _winHwDevice?.BusNumber);
			AddRow(dt, "Bus Type", _winHwDevice?.BusTypeGuid);
			AddRow(dt, "Capabilities", _winHwDevice?.Capabilties);
			AddRow(dt, "Characteristics", _winHwDevice?.Characteristics);
			AddRow(dt, "Configuration Flags", _winHwDevice?.ConfigFlags);
			AddRow(dt, "Type", _winHwDevice?.Type);
			AddRow(dt, "Driver Key", _winHwDevice?.Driver);
			AddRow(dt, "Enumerator Name", _winHwDevice?.EnumName);
			// Only an explicit true gives "Yes"; false, a null flag or a null device all give
			// "No", so this row is never empty, unlike the others, which pass null through.
			AddRow(dt, "Exclusive access", _winHwDevice?.IsExclusive == true ? "Yes" : "No");
			AddRow(dt, "Friendly Name", _winHwDevice?.FriendlyName);
			AddRow(dt, "Install State", _winHwDevice?.InstallState);
			AddRow(dt, "Legacy Bus Type", _winHwDevice?.LegacyBusType);
			AddRow(dt, "Location Information", _winHwDevice?.LocationInfo);
			AddRow(dt, "Location Path", _winHwDevice?.LocationPath);
			AddRow(dt, "Lower Filters", _winHwDevice?.LowerFilters);
			AddRow(dt, "Upper Filters", _winHwDevice?.UpperFilters);
			AddRow(dt, "Manufacturer", _winHwDevice?.Manufacturer);
			AddRow(dt, "Physical Name", _winHwDevice?.PhysicalName);
			AddRow(dt, "Removal Policy", _winHwDevice?.RemovalPolicy);
			AddRow(dt, "Default Removal Policy", _winHwDevice?.DefaultRemovalPolicy);
			AddRow(dt, "Override Removal Policy", _winHwDevice?.RemovalPolicyOverRide);
			AddRow(dt, "Security Descriptor", _winHwDevice?.Security);
			AddRow(dt, "Service Name", _winHwDevice?.ServiceName);
			AddRow(dt, "Driver Details", _winHwDevice?.Driver);
			AddRow(dt, "Hardware Ids", _winHwDevice?.HardwareIds);
			AddRow(dt, "Compatible Ids", _winHwDevice?.CompatibleIds);
			return dt;
		}

		/// <summary>
		/// Creates a new table.
		/// </summary>
		/// <param name="name">Table name string.</param>
		private DataTable CreateNewDataTable(string name)
		{
			// The prefix keeps device tables apart from directory tables, whose names start with
			// "DirExpTreeDetail: ".
			var dataTable = new DataTable("DeviceExpTreeDetail: " + name)
			{
				Columns =
				{
					new DataColumn("Name", typeof(string)).SetDbColumn(new DbColumn("Name", "Name", true)),
					new DataColumn("Value", typeof(string)).SetDbColumn(new DbColumn("Value", "Value", true)),
				}
			};
			return dataTable;
		}

		/// <summary>
		/// Adds a new row to the data table.
		/// </summary>
		/// <param name="dt">Data table.</param>
		/// <param name="name">Attribute name.</param>
		/// <param name="value">Attribute value.</param>
		private void AddRow(DataTable dt, string name, string value)
		{
			// Index 0 is Name and 1 is Value, matching the column order set in CreateNewDataTable.
			var newRow = dt.NewRow();
			// Name.
			newRow[0] = name;
			// DbValue.
			newRow[1] = value;
			dt.Rows.Add(newRow);
		}

	}
}
