/*
 * Turns the stored enforcement count for the BtwuiExt.exe application into a USB Bluetooth
 * monitoring fact. A missing row gives no data, a zero count gives a warning, and any other count
 * gives Ok. The impact and recommendation text is set before the lookup, so it is present on every
 * outcome.
 */
using Diag.Database;
using Diag.Database.Models.Dlp;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Facts.Dlp.Enforce
{
    using Status = Diag.Database.Models.DalreLin.SdFact.Enums.Status;
    /// <summary>
    /// Reports whether USB Bluetooth transfers are monitored from the enforcement count stored for
    /// the BtwuiExt.exe application.
    /// </summary>
    public class UsbBluetooth : FactCreator
    {
        public override ProductName.ProductShortName ProductShortName { get; set; } = ProductName.ProductShortName.DlpEnforce;

        protected override string NoDataTitle => "Unable to determine if USB Bluetooth is being monitored.";

        public override string Id => "UsbBluetooth";

        /// <summary>
        /// Returns FactStatus.Ok on all three branches. The outcome is carried only by
        /// sdFact.Status and sdFact.Fact.
        /// </summary>
        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            sdFact.Impact = "DLP Admins should monitor file transfers via Microsoft Windows Bluetooth and 3rd party Bluetooth adapters connected via USB.";
            sdFact.Recommendation = "Monitor the USB Bluetooth adapters";

            // The reader is disposed when the using block ends, after the fact has been filled in.
            using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
            {
                // Find Application.BtwuiExt.exe
                var dlpEnforceCount = dbReader.Find<DlpEnforceCount>(@"Application.BtwuiExt.exe");
                // No count row means nothing was collected, which is reported as no data rather
                // than as unmonitored.
                if (dlpEnforceCount == null)
                {
                    sdFact.Fact = NoDataTitle;
                    sdFact.Status = Diag.Database.Models.DalreLin.SdFact.Enums.Status.ErrorNoData;
                }
                else if (dlpEnforceCount.Count == 0)
                {
                    // A row that exists with a count of zero is reported as a warning, unlike a
                    // missing row, which is reported as no data.
                    sdFact.Fact = @"The USB Bluetooth adapters are not being monitored";
                    sdFact.Status = Status.ErrorWarning;
                }
                else
                {
                    sdFact.Fact = @"The USB Bluetooth adapters are being monitored";
                    sdFact.Status = Status.Ok;
                }
            }

            return FactStatus.Ok();
        }
    }
}
