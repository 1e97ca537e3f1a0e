/*
 * Ties this product to two XAML script definitions, one for collection writes under ProdsShared
 * and one for installed reports under SdReporting, and adds no database entries of its own.
 */
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using static Diag.SdOs;

namespace Diag.Collect.Products.Shared.DalreLin
{
	public class DalreLinProd : Diag.Product
	{
		public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsShared", "Diag.Collect.Products.Shared.DalreLin.Scripts.CollectionWin.xaml");

		public override LoadDbWriters InstalledReports => new LoadDbWriters("SdReporting", "Diag.Reports.DalreLin.ReportsInstalled.xaml");

		public DalreLinProd(SdProduct sdProduct)
			: base(sdProduct)
		{
		}

		public override void InitDbEntries(UserData userData)
		{
		}
	}
}
