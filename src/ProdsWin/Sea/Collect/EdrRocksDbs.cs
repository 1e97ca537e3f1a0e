/*
 * Runs the base RocksDb collection only when the Esa flag IsEdrRocksDbCollected is set, and
 * otherwise reports the step as skipped with that reason. The directory walk, file grouping and
 * archiving all come unchanged from the base class.
 */
using Diag.Collect.Win.Lib;
using Diag.Script;
using Diag.Lib;
using Diag.Database.Models.DalreLin;
using Diag.Collect.Scripts;
using static Diag.FamilyName;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Sea.Collect
{
    // Collects the Edr RocksDbs
    public class EdrRocksDbs : RocksDbs
    {
        public override string NameSpace
        {
            get { return new ObjectName().Namespace; }
        }

        public override Unique Unique
        {
            get { return Unique.Execute; }
        }

        protected override string InitialTitle
        {
            get
            {
                return "Collecting Enterprise Agent EDR RocksDb files";
            }
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            // The flag is read on each execution, so its value at run time decides whether
            // anything under BaseDir is touched.
            if (!Diag.Collect.Products.Win.Esa.Esa.IsEdrRocksDbCollected)
            {
                return CmdResult.Skipped("IsEdrRocksDbCollected is false");
            }

            return base.OnExecute(userData, message);
        }
    }
}
