/*
 * Lists the children of one configuration path node from the user's database as rows for a detail
 * grid. Child paths come first, with a folder image and a name only. Child values follow, with a
 * file image, their type and their value. Both groups are read through one database reader,
 * filtered by ParentId and sorted by OrderedIndex. Names and value strings are decrypted with the
 * user's key before display, and the Name cell is drawn by the template that CreateNameColumn
 * builds.
 */
using System;
using System.Data;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Diag.Database;
using Diag.Database.Models.Sep;
using DynamicData;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Realms;
using Binding = System.Windows.Data.Binding;
using MessageBox = System.Windows.MessageBox;
using Orientation = System.Windows.Controls.Orientation;

// ReSharper disable once CheckNamespace
namespace Diag.Ui.CustomControls;

public class CcDbExpTreeDetail : ExpTreeDetail
{
	/// <summary>
	/// Node whose children are listed; null means the root level, whose children are matched by an
	/// empty ParentId.
	/// </summary>
	private SepAgentCcPath _ccPath;
	public override string ViewPath => "CcDbExpTreeDetail ViewPath";

	public CcDbExpTreeDetail(UserData userData, SepAgentCcPath ccPath)
		: base(userData)
	{
		_ccPath = ccPath;
	}

	public override DataTable CreateDataTable(string name)
	{
		string ccPathId = _ccPath == null ? string.Empty : _ccPath.Id;
		DataTable dataTable = CreateDataTable();

		// The reader is disposed at the end of this block, so both queries and all decryption must
		// finish inside it.
		using (IDbReader reader = UserData.DbFile.GetDbReader())
		{
			foreach (SepAgentCcPath ccPath in reader.All<SepAgentCcPath>()
						.Filter("ParentId == $0", ccPathId)
						.OrderBy(p => p.OrderedIndex))
			{
				DataRow dataRow = dataTable.NewRow();
				string name1 = UserData.DecryptionKey.Decrypt(ccPath.Name);
				dataRow[0] = new ImageWithName("Directory.png", name1, UserData);

				dataTable.Rows.Add(dataRow);
			}

			// Values are appended after all paths, so folders always come before values in the
			// grid, each group in its own OrderedIndex order.
			foreach(SepAgentCcValue ccValue in reader.All<SepAgentCcValue>()
													.Filter("ParentId == $0", ccPathId)
													.OrderBy(p => p.OrderedIndex))
			{
				DataRow dataRow = dataTable.NewRow();
				dataRow[0] = new ImageWithName("File.png", UserData.DecryptionKey.Decrypt(ccValue.Name), UserData);
				// Indexes 0, 1 and 2 follow the column order Name, Type, Value set up by the
				// parameterless CreateDataTable. The type is shown as stored, while the name and
				// value are decrypted.
				dataRow[1] = ccValue.StrType;
				dataRow[2] = UserData.DecryptionKey.Decrypt(ccValue.Str);

				dataTable.Rows.Add(dataRow);
			}
		}

		return dataTable;
	}

	private DataTable CreateDataTable()
	{
		// The table title uses the node's Name as stored, without the decryption applied to row
		// names, and falls back to Cc at the root.
		string name = _ccPath?.Name ?? "Cc";

		DataTable dt = new DataTable("CcDbExpTreeDetail: " + name)
		{
			Columns =
			{
				new DataColumn("Name", typeof(ImageWithName)).SetDbColumn(new DbColumn("Name", "Name", true))
					.SetDataTemplate(CreateNameColumn()),
				
				new DataColumn("Type", typeof(string)).SetDbColumn(new DbColumn("Type", "Type", true)),
				new DataColumn("Value", typeof(string)).SetDbColumn(new DbColumn("Str", "Value", true))
			}
		};

		return dt;
	}

	internal static DataTemplate CreateNameColumn()
	{
		DataTemplate dataTemplate = new DataTemplate();

		FrameworkElementFactory fefStackPanel = new FrameworkElementFactory(typeof(StackPanel));
		fefStackPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
		dataTemplate.VisualTree = fefStackPanel;

		FrameworkElementFactory fefImage = new FrameworkElementFactory(typeof(Image));
		fefImage.SetValue(Image.WidthProperty, (double)16);
		fefImage.SetValue(Image.HeightProperty, (double)16);
		fefImage.SetBinding(Image.SourceProperty, new Binding("Source"));
		fefStackPanel.AppendChild(fefImage);

		FrameworkElementFactory fefTextBlock = new FrameworkElementFactory(typeof(TextBlock));
		fefTextBlock.SetBinding(TextBlock.TextProperty, new Binding("Name"));
		fefStackPanel.AppendChild(fefTextBlock);

		return dataTemplate;
	}
}
