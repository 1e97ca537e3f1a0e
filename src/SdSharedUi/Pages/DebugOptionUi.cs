/*
 * Wraps one log option for display, working from the option's Clone() result rather than the
 * passed object. The title comes from the product name for the option's short name. DateTime
 * formats the stored time in the database's time zone on every read.
 */
using System;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using ReactiveUI;

namespace Diag.Ui.Pages
{
    public class DebugOptionUi : ReactiveObject
    {
        private SdLogOption _sdLogOption;
        private TimeZoneInfo _timeZoneInfo;

        /// <summary>The component's title for display.</summary>
        public string ComponentTitle { get; }
        /// <summary>The date and time.</summary>
        public string DateTime => _sdLogOption.DateTime.AsDateTimeString(_timeZoneInfo);
        /// <summary>The UI option.</summary>
        public string UiOption => _sdLogOption.UiOption;

        /// <summary>Constructor.</summary>
        public DebugOptionUi(SdLogOption sdLogOption, UserData userData)
        {
            _sdLogOption = sdLogOption.Clone();
            _timeZoneInfo = ((IDatabaseSystem) userData.DbConfig).TimeZoneInfo;
            ComponentTitle = userData.ProductName.GetProductTitle(sdLogOption.ProductShortName);
        }
    }
}
