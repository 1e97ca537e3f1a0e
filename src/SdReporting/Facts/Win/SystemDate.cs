/*
 * Grades how far the Windows system clock is from a network time source and reports the result as
 * a fact. OnExecute reads the first WinSystem record. AddData turns its LocalTimeAccuracy, the
 * drift in seconds, into one graded check and a status. That status picks the fact title, and
 * AddInformation then appends the raw UTC times and the time zone as informational checks.
 */
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using System;
using System.Linq;

namespace Diag.Facts.Win {
	/// <summary>
	/// Gets the system date and time.
	/// </summary>
	public class SystemDate : FactCreator {
		public override string Id => "SystemDate";
		public override ProductName.ProductShortName ProductShortName { get; set; } = ProductName.ProductShortName.MsftOs;
		protected override string NoDataTitle => "Unable to determine if the system clock is correct";

		/// <summary>
		/// Both thresholds are in minutes and are compared with the absolute drift, so a clock that
		/// is behind is graded the same as one that is ahead.
		/// </summary>
		private const int ErrorThresholdMin = 8;
		private const int WarningThresholdMin = 2;

		protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact) {
			sdFact.Impact = "A system with an incorrect Date / Time can have invalid certificate or connection errors.";
			sdFact.Recommendation = "Correct the Date / Time to resolve invalid certificate or connection errors.";

			using (var dbReader = sdFile.DbFile.GetDbReader()) {
				WinSystem system = dbReader.All<WinSystem>().FirstOrDefault();
				// With no WinSystem record the fact is marked as no data, but the caller still
				// gets an Ok status, so Execute treats this as a completed run.
				if (system == null) {
					SetNoData(sdFact);
					return FactStatus.Ok();
				}

				SdFact.Enums.Status status = AddData(sdFact, system);

				sdFact.Status = status;

				// See if we are within the limits
				switch (status) {
					case SdFact.Enums.Status.Ok:
						sdFact.Fact = "The system date and time is set correctly";
						break;
					case SdFact.Enums.Status.ErrorNoData:
						sdFact.Fact = NoDataTitle;
						break;
					default:
						sdFact.Fact = "The system clock is not set correctly";
						break;
				}

				// These informational checks are added after sdFact.Status has been assigned, so
				// they do not change the grade.
				AddInformation(sdFact, system);
			}
			return FactStatus.Ok();
		}

		/// <summary>
		/// Based on how far off the clock is, we need to know what type of status it will be.
		/// </summary>
		/// <param name="sdFact"></param>
		/// <param name="system"></param>
		/// <returns></returns>
		private SdFact.Enums.Status AddData(SdFactCache sdFact, WinSystem system) {
			// double.MaxValue means no time source was reached. Returning here keeps that huge
			// value from being graded as an Error by the threshold tests.
			if (system.LocalTimeAccuracy == double.MaxValue) {
				sdFact.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.ErrorNoData, "Unable to reach an Internet time source to compare the system clock against"));
				return SdFact.Enums.Status.ErrorNoData;
			}

			double diffSeconds = system.LocalTimeAccuracy;
			TimeSpan ts = TimeSpan.FromSeconds(diffSeconds);
			var msg = "The system clock is off by (dd hh:mm:ss): " + ts.ToString(@"dd\ hh\:mm\:ss");
			SdFact.Enums.Status status = SdFact.Enums.Status.Ok;
			// For example, 300 seconds is 5 minutes: at least 2 but under 8, so the status is
			// ErrorWarning. -600 seconds gives an absolute 10 minutes and an Error. 90 seconds is
			// 1.5 minutes and stays Ok.
			if (Math.Abs(diffSeconds / 60) >= ErrorThresholdMin) {
				status = SdFact.Enums.Status.Error;
			}
			else if (Math.Abs(diffSeconds / 60) >= WarningThresholdMin) {
				status = SdFact.Enums.Status.ErrorWarning;
			}
			sdFact.SdFactChecks.Add(new SdFactCheckCache(status, msg));
			return status;
		}

		private void AddInformation(SdFactCache sdFact, WinSystem system) {
			// DateTimeOffset.MinValue stands for a network time that was not obtained, and it is
			// shown as "Unknown".
			string dateTime = system.NetworkDateTimeUtc == DateTimeOffset.MinValue ? "Unknown" : system.NetworkDateTimeUtc.ToString();

			sdFact.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Information, $"System date/time (UTC): {system.SystemDateTimeUtc}"));
			sdFact.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Information, "Network date/time (UTC): " + dateTime));
			sdFact.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Information, "Current time zone: " + system.SystemTimeZone));
		}
	}
}
