/*
 * Turns one collected variable into an incident fact. It opens a reader on the diagnostic file's
 * database and reads the string stored under "DlpEnforce.IsBadIncidents". Its three known values
 * map to an Ok or Error status with a matching sentence. Any other value, null included (C# sends
 * a null switch value to default), yields the no-data title with ErrorNoData.
 */
using Diag.Database;
using Diag.Database.Models.Dlp;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Facts.Dlp.Enforce
{
    using Status = Diag.Database.Models.DalreLin.SdFact.Enums.Status;
    public class IsBadIncidents : FactCreator
    {
        /// <summary>
        /// These are the three recognised values of the collected variable. The switch in OnExecute
        /// compares against them ordinally and case-sensitively, so they must match the stored
        /// strings exactly.
        /// </summary>
        public const string NoIncidents = "NoIncidents";
        public const string Incidents = "Incidents";
        public const string BadIncidents = "BadIncidents";

        public override ProductName.ProductShortName ProductShortName { get; set; } = ProductName.ProductShortName.DlpEnforce;

        protected override string NoDataTitle => "Unable to determine the status of " + ProductTitle + " incidents ";

        public override string Id => "IsBadIncidents";

        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
            {
                string str = SdVar.Get<string>(dbReader, "DlpEnforce.IsBadIncidents");
                switch (str)
                {
                    case NoIncidents:
                        sdFact.Fact = "No incidents found on Enforce Server";
                        sdFact.Status = Status.Ok;
                        break;
                    // Incidents means incidents exist but none are corrupted, so it reports Ok
                    // just as NoIncidents does.
                    case Incidents:
                        sdFact.Fact = "No corrupted incidents found on the Enforce Server";
                        sdFact.Status = Status.Ok;
                        break;
                    case BadIncidents:
                        sdFact.Fact = "Corrupted incidents found on the Enforce Server";
                        sdFact.Status = Status.Error;
                        break;
                    default:
                        sdFact.Fact = NoDataTitle;
                        sdFact.Status = Status.ErrorNoData;
                        break;
                }
            }

            // The run itself reports success in every case; the outcome travels in sdFact.Status,
            // not in this return value.
            return FactStatus.Ok();
        }
    }
}
