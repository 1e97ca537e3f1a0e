/*
 * Wraps one logged debug action as a read-only row for the debug status lists, adding a product
 * title, a local time string and a status icon path.
 */
using System;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using ReactiveUI;

namespace Diag.Ui.Pages
{
    public class DebugStatusUi : ReactiveObject
    {
        public int Id => _sdLogAction.Id;
        public string Name => _sdLogAction.Name;
        public string Description => _sdLogAction.Description;
        public string ComponentTitle { get; }
        /// <summary>
        /// Formatted on every read from the stored UTC time, using the database time zone captured
        /// in the constructor.
        /// </summary>
        public string DateTime => SdDateTime.AsDateTimeString(_sdLogAction.DateTimeUtc, _timeZoneInfo);
        public string StatusIcon { get; }

        private readonly SdLogAction _sdLogAction;
        private TimeZoneInfo _timeZoneInfo;

        public DebugStatusUi(SdLogAction sdLogAction, UserData userData)
        {
            _sdLogAction = sdLogAction.Clone();
            _timeZoneInfo = ((IDatabaseSystem)userData.DbConfig).TimeZoneInfo;
            ComponentTitle = userData.ProductName.GetProductTitle(sdLogAction.ProductShortName);
            // Any status other than Ok, not only Error, gets the error icon.
            var statusIcon = _sdLogAction.Status == SdLogCmd.Enums.StatusType.Ok ? "Ok48.png" : "Error48.png";
            StatusIcon = $"/WinUI;component/Images/{statusIcon}";
        }
    }
}
