/*
 * Status bar view model that refreshes its three display strings each time a report file is
 * opened. When constructed, it looks up the "File\Open" menu entry through MenuService and
 * subscribes to its FileOpenedEvent only if that entry is an OpenReportMenu. Otherwise the strings
 * stay unset. Each open event maps the file type to a mode label, derives a time zone name from
 * the database config, copies the source into Status, and sends a JSON telemetry ping describing
 * the action and the scanned products.
 */
using Diag.Database;
using Diag.Telemetry;
using Diag.Telemetry.Reporting;
using Diag.Ui.Services.Menu;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;

namespace Diag.Ui.Pages
{
    public class DiagStatusBarVm : ViewModel
    {
        private SdFileType _sdFileType;

        [Reactive]
        public string Status { get; set; }

        [Reactive]
        public string Mode { get; set; }

        [Reactive]
        public string TimeZone { get; set; }

        public DiagStatusBarVm()
        {
            // The "as" cast yields null when the entry is missing or has a different type, and the
            // null check below then skips the subscription.
            var openReportMenu = MenuService.Current.Find("File\\Open") as OpenReportMenu;
            if (openReportMenu != null)
            {
                openReportMenu.FileOpenedEvent += FileOpenedEvent;
            }
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
        }

        private void FileOpenedEvent(UserData userData)
        {
            _sdFileType = userData.SdFileType;
            // Only DbOnly and Sdz3Only get their own labels. Every other file type value falls
            // through to "Database and Files".
            switch (_sdFileType)
            {
                case SdFileType.DbOnly:
                    Mode = "Database Only";
                    break;
                case SdFileType.Sdz3Only:
                    Mode = "Files Only";
                    break;
                default:
                    Mode = "Database and Files";
                    break;
            }

            TimeZone = GetTimeZone(userData.DbConfig);

            Status = userData.Source;

            // The telemetry ping is sent after the display properties are set. It records the
            // FileToReport mode, the OpenFile activity and the products taken from the same
            // DbConfig.
            var uiActionProducts = new UiActionProducts();
            uiActionProducts.Mode = UiModeType.FileToReport;
            uiActionProducts.Activity = UiActivityType.OpenFile;
            uiActionProducts.Products = ProductsScannedForPings.Create(userData.DbConfig);
            new JsonPing<UiActionProducts>(uiActionProducts).Send();
        }

        /// <summary>
        /// Returns an empty string when there is no config or no TimeZoneInfo. Otherwise it returns
        /// the zone's standard or daylight name. For example, when IsDaylightSavingTime is false,
        /// it returns TimeZoneInfo.StandardName.
        /// </summary>
        private string GetTimeZone(IDbConfig dbConfig)
        {
            if (dbConfig == null)
            {
                return string.Empty;
            }

            if (dbConfig.TimeZoneInfo == null)
            {
                return string.Empty;
            }

            if (!dbConfig.IsDaylightSavingTime)
            {
                return dbConfig.TimeZoneInfo.StandardName;
            }

            return dbConfig.TimeZoneInfo.DaylightName;
        }
    }
}
