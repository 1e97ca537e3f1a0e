using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Console
{
    /// <summary>
    /// Product entry for the endpoint protection console, the counterpart of EpAgent: CheckUrls
    /// reads the console's title through Current.
    /// </summary>
    public class EpConsole : Diag.Product
    {
        /// <summary>
        /// Set by every constructor call, so it refers to the most recently created instance.
        /// </summary>
        internal static EpConsole Current { get; private set; }

        public EpConsole(SdProduct sdProduct) : base(sdProduct)
        {
            Current = this;
        }

        public override void InitDbEntries(UserData userData)
        {
        }
    }
}
