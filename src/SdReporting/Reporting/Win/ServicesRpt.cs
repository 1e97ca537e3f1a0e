/*
 * Windows services report whose OnExecute only opens and disposes a database reader and then
 * returns success, adding no data. Its no-data text includes the ProductTitle that the base
 * Execute sets.
 */
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Realms;

namespace Diag.Reporting.Win
{
    public class ServicesRpt : Report
    {
        public override string Id => "Services";

        protected override string NoDataTitle => "Unable to determine the status of the " + ProductTitle + " services";
        protected override CmdResult OnExecute(ISdFile sdFile)
        {
            using (sdFile.DbFile.GetDbReader())
            {
                return CmdResult.Ok();
            }
        }

        private void CreateTests(SdServiceStatus service)
        {
            
        }
    }
}
