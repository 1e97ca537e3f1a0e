/*
 * Resolves Dir to a folder and parses every .slf XML file in it. Each file is archived, and each
 * <license> element becomes one record per <key>, with license-level values filling the gaps. Each
 * key record gets a computed status and is folded into one summary record per product and key
 * name. All records gathered in _syvenorLicenses, including duplicates and summaries, are enqueued
 * only after every file has been read. A failing file or license is logged and skipped, and the
 * remaining ones are still processed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Diag.Lib;
using Diag.Script;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using System.Linq;
using Diag.Database.Models.Syvenor;
using static Diag.SdOs;

namespace Diag.Collect.Products.Shared.Syvenor
{
	public class SyvenorLicenses : DbWriteCmd
	{
		/// <summary>
		/// When set, OnExecute returns an error result even though collection ran to the end.
		/// </summary>
		private bool _isExceptioned;

		/// <summary>
		/// A higher number marks a more favourable status. Merge keeps the higher one when two
		/// statuses differ and are not both active.
		/// </summary>
		private static Dictionary<SyvenorLicense.Enums.LicStatus, int> _StatusPriority = new Dictionary<SyvenorLicense.Enums.LicStatus, int>
		{
			{
				SyvenorLicense.Enums.LicStatus.Revoked,
				0
			},
			{
				SyvenorLicense.Enums.LicStatus.AllPastExpiration,
				1
			},
			{
				SyvenorLicense.Enums.LicStatus.Expired,
				2
			},
			{
				SyvenorLicense.Enums.LicStatus.NearGracePeriod,
				3
			},
			{
				SyvenorLicense.Enums.LicStatus.NotStarted,
				4
			},
			{
				SyvenorLicense.Enums.LicStatus.NearExpiration,
				5
			},
			{
				SyvenorLicense.Enums.LicStatus.Mixed,
				6
			},
			{
				SyvenorLicense.Enums.LicStatus.Valid,
				7
			}
		};

		/// <summary>
		/// Holds per-key records, summary records (IsSummary) and duplicate license headers in
		/// insertion order. The same list also serves duplicate detection and summary lookup.
		/// </summary>
		private List<SyvenorLicenseCache> _syvenorLicenses = new List<SyvenorLicenseCache>();

		public override string NameSpace => new ObjectName().Namespace;

		public override Unique Unique => Unique.Item0;

		protected override string InitialTitle => "Collecting License Files";

		public string Dir { get; set; }

		protected override CmdResult OnExecute(UserData userData, Message message)
		{
			try
			{
				// Only the first path that FromSdMap resolves is used. If none resolves, nothing
				// is collected and the result is still Ok.
				string dirPath = new FromSdMap().From(Dir).FirstOrDefault();
				if (dirPath != null)
				{
					SlfFiles(dirPath, userData);
					foreach (SyvenorLicenseCache item in _syvenorLicenses)
					{
						Enqueue(item);
					}
				}
				if (!_isExceptioned)
				{
					return CmdResult.Ok();
				}
				return CmdResult.ErrorExceptionReported(null);
			}
			catch (OperationCanceledException)
			{
				return CmdResult.Canceled();
			}
			catch (Exception ex)
			{
				ex.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Exception);
				return CmdResult.ErrorExceptionReported(ex.Message);
			}
		}

		private void SlfFiles(string dir, UserData userData)
		{
			foreach (string item in Directory.EnumerateFiles(dir, "*.slf", SearchOption.TopDirectoryOnly))
			{
				ParseLicFile(item, userData);
			}
		}

		/// <summary>
		/// The file is archived before its XML is parsed, so a malformed file is still archived. A
		/// null XmlResolver keeps the loader from resolving external resources.
		/// </summary>
		private void ParseLicFile(string file, UserData userData)
		{
			try
			{
				string xmlStr = File.ReadAllText(file);
				string archiveId = ArchiveFile.AddFromSystem(userData.Sdz3File, base.ProductShortName, file, PlatformId.Win);
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(xmlStr);
				// GetElementsByTagName finds <license> elements at any depth, not only at the
				// root.
				XmlNodeList licenses = xmlDoc.GetElementsByTagName("license");
				foreach (XmlNode licNode in licenses)
				{
					ParseLicNode(licNode, file, archiveId);
				}
			}
			catch (Exception ex)
			{
				ex.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Exception);
			}
		}

		private void ParseLicNode(XmlNode licNode, string file, string archiveId)
		{
			try
			{
				// The license element itself is read as a key, which picks up any name, version,
				// dates, count and policies placed directly under <license>.
				SyvenorLicenseCache licDefault = ParseKeyNode(licNode, null);
				licDefault.ProductShortNameStr = base.ProductShortName.ToString();
				licDefault.Source = file;
				licDefault.SourceArchiveId = archiveId;
				List<SyvenorLicenseCache> licenses = new List<SyvenorLicenseCache>();
				// Children are handled in document order. A key copies its defaults from
				// licDefault as it stands at that moment, so a trial element that comes after a
				// key does not reach that key.
				foreach (XmlNode node in licNode.ChildNodes)
				{
					switch (node.Name)
					{
					case "key":
						// A key that fails to parse is skipped silently, and the other keys are
						// kept.
						try
						{
							SyvenorLicenseCache license = ParseKeyNode(node, licDefault);
							licenses.Add(license);
						}
						catch
						{
						}
						break;
					case "fulfillment_id":
						licDefault.FulfillmentId = node.InnerText;
						break;
					case "serial_id":
						licDefault.SerialId = node.InnerText;
						break;
					case "serial_number":
						licDefault.SerialNumber = node.InnerText;
						break;
					case "product_name":
						licDefault.LicenseName = node.InnerText;
						break;
					case "sign_date":
						licDefault.SignDate = (DateTimeOffset)ParseISODate(node.InnerText);
						break;
					case "trial":
						licDefault.IsTrial = node.InnerText.StartsWith("1");
						break;
					}
				}
				// For a repeated license only the header record is stored, marked IsDuplicate. Its
				// keys are neither finalized nor added to a summary.
				if (IsCollected(licDefault))
				{
					licDefault.IsDuplicate = true;
					_syvenorLicenses.Add(licDefault);
					return;
				}
				foreach (SyvenorLicenseCache keyLic in licenses)
				{
					FinalizeLicense(keyLic, licDefault, base.ProductShortName);
					WriteAndUpdateSummary(keyLic);
				}
			}
			catch (Exception lEx)
			{
				LogFile.Current.Write(lEx);
			}
		}

		/// <summary>
		/// Per-key records carry the header ids copied by FinalizeLicense, so a repeat is detected
		/// against them. A license without keys adds no record, so a later copy of it is not
		/// flagged. When SerialNumber is null, serial numbers are left out of the comparison.
		/// </summary>
		private bool IsCollected(SyvenorLicenseCache licDefault)
		{
			if (licDefault.SerialNumber == null)
			{
				return _syvenorLicenses.TrueForAny((SyvenorLicenseCache p) => p.ProductShortNameStr == licDefault.ProductShortNameStr && p.FulfillmentId == licDefault.FulfillmentId && p.SerialId == licDefault.SerialId);
			}
			return _syvenorLicenses.TrueForAny((SyvenorLicenseCache p) => p.ProductShortNameStr == licDefault.ProductShortNameStr && p.FulfillmentId == licDefault.FulfillmentId && p.SerialId == licDefault.SerialId && p.SerialNumber == licDefault.SerialNumber);
		}

		/// <summary>
		/// Each value that is missing in the key falls back to the default's value. A version
		/// counts as missing when empty, a date when it is MinValue, a count when it is exactly 0,
		/// and the warn and grace periods when negative.
		/// </summary>
		private SyvenorLicenseCache ParseKeyNode(XmlNode key, SyvenorLicenseCache defaultLic)
		{
			SyvenorLicenseCache license = new SyvenorLicenseCache();
			license.Name = GetInnerText(key, "name");
			license.Version = GetInnerText(key, "version");
			if (defaultLic != null)
			{
				license.Source = defaultLic.Source;
			}
			if (defaultLic != null && string.IsNullOrEmpty(license.Version) && !string.IsNullOrEmpty(defaultLic.Version))
			{
				license.Version = defaultLic.Version;
			}
			license.StartDate = (DateTimeOffset)GetDateValue(key, "start_date");
			if (defaultLic != null && license.StartDate == (DateTimeOffset)DateTime.MinValue && defaultLic.StartDate != (DateTimeOffset)DateTime.MinValue)
			{
				license.StartDate = defaultLic.StartDate;
			}
			license.EndDate = (DateTimeOffset)GetDateValue(key, "end_date");
			if (defaultLic != null && license.EndDate == (DateTimeOffset)DateTime.MinValue && defaultLic.EndDate != (DateTimeOffset)DateTime.MinValue)
			{
				license.EndDate = defaultLic.EndDate;
			}
			// An absent or unparseable count gives null, which does not equal 0, so only an
			// explicit 0 inherits the default's positive count.
			license.Count = GetIntValue(key, "count");
			if (defaultLic != null && license.Count == 0 && defaultLic.Count > 0)
			{
				license.Count = defaultLic.Count;
			}
			// The key is a trial when its value is a nonzero integer. Absent or bad text means
			// false, and the default's trial flag can only turn it true.
			license.IsTrial = GetIntValue(key, "trial").GetValueOrDefault() != 0;
			if (defaultLic != null && !license.IsTrial)
			{
				license.IsTrial |= defaultLic.IsTrial;
			}
			string warn = GetInnerText(key, "warn_policy");
			if (!string.IsNullOrEmpty(warn))
			{
				char[] separator = new char[1]
				{
					','
				};
				// The period is read from the second comma field. For example, "W,14" gives 14,
				// while "14" or "W,x" gives -1. When the element is absent, the value stays as the
				// new record holds it.
				string[] warnData = warn.Split(separator);
				if (warnData != null && warnData.Length > 1)
				{
					try
					{
						license.WarnPeriod = int.Parse(warnData[1]);
					}
					catch
					{
						license.WarnPeriod = -1;
					}
				}
				else
				{
					license.WarnPeriod = -1;
				}
			}
			if (defaultLic != null && license.WarnPeriod < 0 && defaultLic.WarnPeriod >= 0)
			{
				license.WarnPeriod = defaultLic.WarnPeriod;
			}
			string grace = GetInnerText(key, "grace_policy");
			if (!string.IsNullOrEmpty(grace))
			{
				char[] separator2 = new char[1]
				{
					','
				};
				string[] graceData = grace.Split(separator2);
				if (graceData != null && graceData.Length > 1)
				{
					try
					{
						license.GracePeriod = int.Parse(graceData[1]);
					}
					catch
					{
						license.GracePeriod = -1;
					}
				}
				else
				{
					license.GracePeriod = -1;
				}
			}
			if (defaultLic != null && license.GracePeriod < 0 && defaultLic.GracePeriod >= 0)
			{
				license.GracePeriod = defaultLic.GracePeriod;
			}
			return license;
		}

		private string GetInnerText(XmlNode node, string tagname)
		{
			try
			{
				// node[tagname] looks only at direct child elements, and a missing element gives
				// "".
				return node[tagname]?.InnerText ?? "";
			}
			catch (Exception)
			{
				return "";
			}
		}

		/// <summary>
		/// DateTime.MinValue serves throughout this class as the "not set" value for dates. A
		/// missing element or text that does not parse both produce it.
		/// </summary>
		private DateTime GetDateValue(XmlNode node, string tagname)
		{
			try
			{
				string val = node[tagname]?.InnerText;
				if (val == null)
				{
					return DateTime.MinValue;
				}
				return ParseISODate(val);
			}
			catch (Exception)
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Returns null for a missing element or text that is not an integer, so callers can tell
		/// "absent" from 0.
		/// </summary>
		private int? GetIntValue(XmlNode node, string tagname)
		{
			try
			{
				string val = node[tagname]?.InnerText;
				if (val == null)
				{
					return null;
				}
				return int.Parse(val);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Accepts only the exact yyyy-MM-dd form in the invariant culture. Any other form,
		/// including one with a time, gives MinValue.
		/// </summary>
		private static DateTime ParseISODate(string str)
		{
			DateTime result;
			if (DateTime.TryParseExact(str, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result))
			{
				return result;
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Copies the header ids onto the key record, which is what later lets IsCollected spot
		/// repeated licenses.
		/// </summary>
		private void FinalizeLicense(SyvenorLicenseCache license, SyvenorLicenseCache licDefault, ProductName.ProductShortName product)
		{
			license.ProductShortNameStr = product.ToString();
			license.FulfillmentId = licDefault.FulfillmentId;
			license.SerialId = licDefault.SerialId;
			license.SerialNumber = licDefault.SerialNumber;
			license.LicenseName = licDefault.LicenseName;
			license.SignDate = licDefault.SignDate;
			license.Source = licDefault.Source;
			license.SourceArchiveId = licDefault.SourceArchiveId;
			SetStatusInfo(license);
		}

		/// <summary>
		/// With no EndDate, the status becomes Valid only when ValidDays has no value, and
		/// otherwise stays AllPastExpiration. With an EndDate, Expiry moves back by the grace
		/// period. Example: end 40 days away, grace 30, warn 60, already started. remainDays is 40,
		/// which is neither below 0 nor below 30, but is below 60, so the status is NearExpiration
		/// and DaysLeft is 10. Expired and NearGracePeriod are checked before NotStarted.
		/// </summary>
		private void SetStatusInfo(SyvenorLicenseCache syvenorLicense)
		{
			syvenorLicense.Expiry = null;
			syvenorLicense.DaysLeft = null;
			syvenorLicense.LicStatusStr = SyvenorLicense.Enums.LicStatus.AllPastExpiration.ToString();
			DateTime today = DateTime.Now;
			if (syvenorLicense.EndDate == (DateTimeOffset)DateTime.MinValue)
			{
				if (!syvenorLicense.ValidDays.HasValue)
				{
					syvenorLicense.LicStatusStr = SyvenorLicense.Enums.LicStatus.Valid.ToString();
				}
				return;
			}
			syvenorLicense.Expiry = syvenorLicense.EndDate;
			if (syvenorLicense.GracePeriod > 0)
			{
				syvenorLicense.Expiry = syvenorLicense.EndDate.AddDays(-syvenorLicense.GracePeriod);
			}
			int GracePeriod = Math.Max(syvenorLicense.GracePeriod, 0);
			int WarnPeriod = Math.Max(syvenorLicense.WarnPeriod, 0);
			// Both sides are cut to the date, so the time of day does not change the day count.
			TimeSpan ts = syvenorLicense.EndDate.Date - today.Date;
			int remainDays = (int)ts.TotalDays;
			syvenorLicense.DaysLeft = remainDays - GracePeriod;
			if (remainDays < 0)
			{
				syvenorLicense.LicStatusStr = SyvenorLicense.Enums.LicStatus.Expired.ToString();
			}
			else if (remainDays < GracePeriod)
			{
				syvenorLicense.LicStatusStr = SyvenorLicense.Enums.LicStatus.NearGracePeriod.ToString();
			}
			else if (today < syvenorLicense.StartDate)
			{
				syvenorLicense.LicStatusStr = SyvenorLicense.Enums.LicStatus.NotStarted.ToString();
			}
			else if (remainDays < WarnPeriod)
			{
				syvenorLicense.LicStatusStr = SyvenorLicense.Enums.LicStatus.NearExpiration.ToString();
			}
			else
			{
				syvenorLicense.LicStatusStr = SyvenorLicense.Enums.LicStatus.Valid.ToString();
			}
			// DaysLeft can go negative inside the grace period (20 days left with grace 30 gives
			// -10), so it is clamped to 0.
			if (syvenorLicense.DaysLeft < 0)
			{
				syvenorLicense.DaysLeft = 0;
			}
		}

		private void WriteAndUpdateSummary(SyvenorLicenseCache syvenorLicense)
		{
			// Merge may change either argument in place and return it. The key record just added
			// can therefore gain counts and joined ids, while only the fields listed below are
			// copied onto the summary.
			_syvenorLicenses.Add(syvenorLicense);
			SyvenorLicenseCache lic = _syvenorLicenses.Find((SyvenorLicenseCache p) => p.ProductShortNameStr == syvenorLicense.ProductShortNameStr && p.Name == syvenorLicense.Name && p.IsSummary);
			if (lic == null)
			{
				lic = new SyvenorLicenseCache(syvenorLicense)
				{
					IsSummary = true
				};
				_syvenorLicenses.Add(lic);
				return;
			}
			SyvenorLicenseCache merged = Merge(lic, syvenorLicense);
			lic.Count = merged.Count;
			lic.DaysLeft = merged.DaysLeft;
			lic.EndDate = merged.EndDate;
			lic.Expiry = merged.Expiry;
			lic.GracePeriod = merged.GracePeriod;
			lic.StartDate = merged.StartDate;
			lic.LicStatusStr = merged.LicStatusStr;
			lic.ValidDays = merged.ValidDays;
			lic.Version = merged.Version;
			lic.WarnPeriod = merged.WarnPeriod;
		}

		/// <summary>
		/// Both Valid with counts 5 and 3 gives the later record with count 8 and joined ids. Two
		/// active records with different statuses become the earlier one marked Mixed. Otherwise
		/// the higher priority wins, so Valid (7) beats Expired (2).
		/// </summary>
		public SyvenorLicenseCache Merge(SyvenorLicenseCache thisLic, SyvenorLicenseCache thatLic)
		{
			OrderLicensesByExpiration(thisLic, thatLic, out var earlier, out var later);
			// When both are expired on different days, only the later record is kept, and no
			// counts are added.
			if (earlier.LicStatus == SyvenorLicense.Enums.LicStatus.Expired && later.LicStatus == SyvenorLicense.Enums.LicStatus.Expired && earlier.Expiry != later.Expiry)
			{
				return later;
			}
			if (later.IsUnlimited)
			{
				if (earlier.LicStatus == SyvenorLicense.Enums.LicStatus.NearGracePeriod && later.LicStatus == SyvenorLicense.Enums.LicStatus.NearGracePeriod)
				{
					return later;
				}
				if (later.IsActive)
				{
					return later;
				}
			}
			if (earlier.LicStatus == later.LicStatus)
			{
				later.AddCount(earlier.Count);
				CombineFields(later, earlier);
				return later;
			}
			if (earlier.IsActive && later.IsActive)
			{
				earlier.AddCount(later.Count);
				earlier.LicStatusStr = SyvenorLicense.Enums.LicStatus.Mixed.ToString();
				CombineFields(earlier, later);
				return earlier;
			}
			if (_StatusOrder(later.LicStatus) > _StatusOrder(earlier.LicStatus))
			{
				return later;
			}
			return earlier;
		}

		private void CombineFields(SyvenorLicenseCache thisLic, SyvenorLicenseCache thatLic)
		{
			thisLic.FulfillmentId += "," + thatLic.FulfillmentId;
			thisLic.LicenseName += "\r\n" + thatLic.LicenseName;
			thisLic.SerialId += "," + thatLic.SerialId;
			thisLic.SerialNumber += "," + thatLic.SerialNumber;
		}

		/// <summary>
		/// A null or MinValue expiry counts as MaxValue, so a record without an expiry sorts last.
		/// On a tie, an IsUnlimited a goes later, and otherwise a stays earlier.
		/// </summary>
		private void OrderLicensesByExpiration(SyvenorLicenseCache a, SyvenorLicenseCache b, out SyvenorLicenseCache earlier, out SyvenorLicenseCache later)
		{
			DateTimeOffset aExpiry = a.Expiry ?? DateTime.MaxValue;
			DateTimeOffset bExpiry = b.Expiry ?? DateTime.MaxValue;
			if (aExpiry == (DateTimeOffset)DateTime.MinValue)
			{
				aExpiry = DateTime.MaxValue;
			}
			if (bExpiry == (DateTimeOffset)DateTime.MinValue)
			{
				bExpiry = DateTime.MaxValue;
			}
			earlier = a;
			later = b;
			if (aExpiry == bExpiry)
			{
				if (a.IsUnlimited)
				{
					earlier = b;
					later = a;
				}
			}
			else if (aExpiry > bExpiry)
			{
				earlier = b;
				later = a;
			}
		}

		/// <summary>
		/// A status missing from the table ranks 0, the same as Revoked.
		/// </summary>
		private int _StatusOrder(SyvenorLicense.Enums.LicStatus status)
		{
			if (_StatusPriority.TryGetValue(status, out var value))
			{
				return value;
			}
			return 0;
		}
	}
}
