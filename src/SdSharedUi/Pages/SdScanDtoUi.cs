/*
 * Wraps a scan record and formats its fields as strings for display in the scan list.
 */
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using ReactiveUI;
using System;
using System.Collections.Generic;

namespace Diag.Ui.Pages
{
	public class SdScanDtoUi : ReactiveObject
	{
		private SdScan _sdScan;
		private TimeZoneInfo _timeZoneInfo;
		/// <summary>
		/// Zero seconds shows as an empty cell rather than "0"; for example 0 gives "" and 42 gives
		/// "42". ScanSeconds follows the same rule.
		/// </summary>
		public string LogSeconds
		{
			get
			{
				if (_sdScan.LogSeconds != 0)
					return _sdScan.LogSeconds.ToString();
				else
					return string.Empty;
			}
		}
		/// <summary>
		/// Times are formatted through AsDateTimeString with the time zone passed to the
		/// constructor.
		/// </summary>
		public string LogStart => _sdScan.LogStart.AsDateTimeString(_timeZoneInfo);
		public string LogStop => _sdScan.LogStop.AsDateTimeString(_timeZoneInfo);
		public string ScanSeconds
		{
			get
			{
				if (_sdScan.ScanSeconds != 0)
					return _sdScan.ScanSeconds.ToString();
				else
					return string.Empty;
			}
		}
		public string ScanStart => _sdScan.ScanStart.AsDateTimeString(_timeZoneInfo);
		public string ScanStop => _sdScan.ScanStop.AsDateTimeString(_timeZoneInfo);
		public string Status => _sdScan.Status.ToString();
		public string IsLogging
		{
			get
			{
				if (_sdScan.IsLogging)
					return "Yes";
				else
					return "No";
			}
		}
		public string Description => _sdScan.Description;

		public IList<string> Components => _sdScan.Components;

		public SdScanDtoUi(SdScan sdScan, TimeZoneInfo timeZoneInfo)
		{
			// Holds the result of Clone() instead of the record passed in.
			_sdScan = sdScan.Clone();
			_timeZoneInfo = timeZoneInfo;
		}
	}

}
