/*
 * Plugs CAF into the product framework: database initialization hands the user data to
 * MapIdsCaf.Add and logs any exception rather than letting it escape, the product reports no
 * logging UI, and its installed database writes come from the named embedded collection
 * definition.
 */
using static Diag.ProductName;
using Diag.Collect.LogProd;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using SdStages = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StageType;
using Diag.Database;

namespace Diag.Collect.Products.Win.CAF
{
    public class CAF : Diag.Product
    {
        public CAF(SdProduct sdProduct) : base(sdProduct) { }

        public override void InitDbEntries(UserData userData)
        {
            try
            {
                Products.Win.CAF.MapIdsCaf.Add(userData);
            }
            catch (System.Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        public override bool HasLoggingUi => false;

        public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.CAF.Collection.xaml");
    }
}
