/*
 * Defines the SQL Server product, which supplies only its collection XAML resource; InitDbEntries
 * adds no entries.
 */
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Msft.SqlServer
{
    public class MsftSql : Diag.Product
    {
        public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Msft.SqlServer.MsftSqlCollection.xaml");


        public MsftSql(SdProduct sdProduct) : base(sdProduct)
        {
        }

        public override void InitDbEntries(UserData userData)
        {

        }
    }
}
