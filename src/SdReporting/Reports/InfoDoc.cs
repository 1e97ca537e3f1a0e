/*
 * Abstract base for report commands that build an SdDoc and record an SdInfoTabCache describing
 * it.
 */
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Script;

namespace Diag.Reports
{
    public abstract class InfoDoc : ExecuteCmd
    {
        public SdDoc             SdDoc      { get; set; }
        public SdInfoTabCache SdInfoTab  { get; set; }
    }
}
