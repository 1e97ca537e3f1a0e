/*
 * Base for reports. Execute first looks up the product title for the subclass's ProductShortName
 * in the database's product name data, then runs the subclass's OnExecute. Any exception is
 * logged, stored in Exception and returned as an error result instead of propagating. SetNoData
 * marks SdFact as no-data with NoDataTitle, so SdFact must be assigned before it is called.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using System;

namespace Diag.Reporting
{
    public abstract class Report
    {
        // Overwrite if needed
        protected virtual string NoDataTitle { get; }

        public virtual ProductName.ProductShortName ProductShortName { get; set; }
        public string ProductTitle { get; set; }
        public SdFact SdFact { get; set; }

        public const string NotExecuted = "Not Executed";
        public Exception Exception { get; private set; }
        public virtual String Id { get; }

        protected abstract CmdResult OnExecute(ISdFile sdFile);

        public CmdResult Execute(ISdFile sdFile)
        {
            try
            {
                // ProductTitle is set before OnExecute runs, so subclass text such as NoDataTitle
                // can include it.
                ProductTitle = sdFile.DbFile.DbData.ProductName.GetProductTitle(ProductShortName);
                return OnExecute(sdFile);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                Exception = ex;
                return CmdResult.ErrorExceptionNotReported(ex.Message);
            }
        }

        protected void SetNoData()
        {
            SdFact.Status = SdFact.Enums.Status.ErrorNoData;
            SdFact.Fact = NoDataTitle;
        }
    }
}
