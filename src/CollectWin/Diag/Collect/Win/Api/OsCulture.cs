/*
 * Records the current culture's native name, English name and two-letter ISO language, plus system
 * uptime and last reboot time, as variables queued on the passed OsSystem writer. Collect reads
 * CultureInfo.CurrentCulture and sends each value through Write. It also copies the English name
 * and ISO language into OsInfo.Current. It then calls WriteUptime, which takes milliseconds since
 * boot from kernel32 and derives three uptime variables from that one reading.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

using Diag.Database.Models.DalreLin;

using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Win.Api
{
    internal class OsCulture
    {
        /// <summary>
        /// Every variable id and group id below is built from this product name, so all variables
        /// here share one product prefix.
        /// </summary>
        const Diag.ProductName.ProductShortName _productShortName = Diag.ProductName.ProductShortName.MsftOs;

        /// <summary>
        /// Returns the milliseconds elapsed since the system started, as a 64-bit count.
        /// </summary>
        [DllImport("kernel32")]
        static extern ulong GetTickCount64();

        public void Collect(OsSystem osSystem)
        {
            try
            {
                string nameSpace = new ObjectName().Namespace;

                CultureInfo cultureInfo = CultureInfo.CurrentCulture;

                Write(osSystem, nameSpace, "NativeName", GetNativeName(cultureInfo));
                OsInfo.Current.OsEnglishName = cultureInfo.EnglishName;
                Write(osSystem, nameSpace, "EnglishName", cultureInfo.EnglishName);
                OsInfo.Current.OsIsoLang = cultureInfo.TwoLetterISOLanguageName;
                Write(osSystem, nameSpace, "IsoLangName", cultureInfo.TwoLetterISOLanguageName);

                // WriteUptime has its own catch, so an uptime failure does not undo the culture
                // variables already queued.
                WriteUptime(osSystem);
            }
            catch (Exception e)
            {
                // An exception from the culture steps becomes an error log entry queued on the
                // same writer instead of propagating to the caller.
                osSystem.Enqueue(e.CreateLogEntry(osSystem, new ObjectName(), SdCmdLog.Enums.LogType.Error));
            }
        }

        /// <summary>
        /// Returns a fixed native-language name for each of the ten listed tags. Any other tag
        /// falls back to CultureInfo.NativeName, and to "Unknown" when that is null or empty; for
        /// example "ko-KR" is not listed, so its NativeName is returned.
        /// </summary>
        string GetNativeName(CultureInfo cultureInfo)
        {
            switch (cultureInfo.IetfLanguageTag)
            {
                case "en-US":
                    return "English (United States)";

                case "ja-JP":
                    return "日本語（日本）";

                case "zh-CN":
                    return "中文简体（中国）";

                case "de-DE":
                    return "Deutsch (Deutschland)";

                case "es-ES":
                    return "Español (España)";

                case "fr-FR":
                    return "Français (France)";

                case "it-IT":
                    return "Italiano (Italia)";

                case "pt-BR":
                    return "Português (Brasil)";

                case "ru-RU":
                    return "Русский (Россия)";

                case "sv-SE":
                    return "Svenska (Sverige)";

                default:
                    var result = cultureInfo.NativeName;
                    if (!result.IsNullOrEmpty()) return result;
                    return "Unknown";
            }
        }

        /// <summary>
        /// Decodes the bytes 128 to 255 with Encoding.Default, giving the characters the system's
        /// default encoding maps to the upper byte range, or "Unknown" if the decode is empty.
        /// </summary>
        string GetAnsiMapString()
        {
            byte[] bArray = new byte[128];
            for (var i = (byte)0; i < 128; i++)
            {
                bArray[i] = (byte)(i + 128);
            }
            var result = Encoding.Default.GetString(bArray);
            if (!result.IsNullOrEmpty())
                return result;
            return "Unknown";
        }

        /// <summary>
        /// Queues one string variable in the "CultureInfo" group; the id comes from the product
        /// name and the variable name, so the same name always yields the same id.
        /// </summary>
        void Write(DbWriteCmd dbWrite, string nameSpace, string name, string value)
        {
            var winVar = new SdVarCache
            {
                Id = SdVar.CreateId(_productShortName, name),
                ProductShortNameStr = _productShortName.ToString(),
                Name = name,
                Value = value,
                ValueType = "String",
                GroupType = SdVar.CreateId(_productShortName, "CultureInfo"),
                Source = nameSpace
            };
            dbWrite.Enqueue(winVar);
        }

        void WriteUptime(DbWriteCmd dbWriteCmd)
        {
            try
            {
                var nameSpace = new ObjectName().FullName;
                var subName = "System";

                var ticks = GetTickCount64();
                var name = "UpTimeMs";
                var winVar = new SdVarCache
                {
                    Id = SdVar.CreateId(_productShortName, name),
                    ProductShortNameStr = _productShortName.ToString(),
                    Name = name,
                    Value = ticks.ToString(),
                    ValueType = ticks.GetType().Name,
                    GroupType = SdVar.CreateId(_productShortName, subName),
                    Source = nameSpace
                };
                dbWriteCmd.Enqueue(winVar);

                // Subtracting the uptime from the local clock estimates the boot time, stored with
                // the current culture's default DateTime formatting.
                var ret = DateTime.Now - TimeSpan.FromMilliseconds(ticks);
                var val = ret.ToString();
                name = "LastRebootTime";
                winVar = new SdVarCache
                {
                    Id = SdVar.CreateId(_productShortName, name),
                    ProductShortNameStr = _productShortName.ToString(),
                    Name = name,
                    Value = val,
                    ValueType = "DateTime",
                    GroupType = SdVar.CreateId(_productShortName, subName),
                    Source = nameSpace
                };
                dbWriteCmd.Enqueue(winVar);


                var ts = TimeSpan.FromMilliseconds(ticks);
                // Formats days, hours, minutes and seconds, then drops leading zero fields.
                // Example: 7,384,000 ms is 0 d 2 h 3 m 4 s, giving "00d:02h:03m:04s"; SkipWhile
                // removes "00d", leaving "02h 03m 04s". Only leading zeros go, so inner zeros
                // stay, and under one second every field is skipped and the value is empty.
                var uptime = (string.Format("{0:D2}d:{1:D2}h:{2:D2}m:{3:D2}s",
                    ts.Days,
                    ts.Hours,
                    ts.Minutes,
                    ts.Seconds))
                    .Split(':')
                    .SkipWhile(s => System.Text.RegularExpressions.Regex.Match(s, @"^00\w").Success)
                    .ToArray();

                var value = string.Join(" ", uptime);
                name = "UpTime";
                winVar = new SdVarCache
                {
                    Id = SdVar.CreateId(_productShortName, name),
                    ProductShortNameStr = _productShortName.ToString(),
                    Name = name,
                    Value = value,
                    ValueType = "String",
                    GroupType = SdVar.CreateId(_productShortName, subName),
                    Source = nameSpace
                };
                dbWriteCmd.Enqueue(winVar);
            }
            catch (Exception e)
            {
                // Errors here are logged through LogDatabase and never reach Collect's handler.
                e.LogDatabase(dbWriteCmd, new ObjectName(), SdCmdLog.Enums.LogType.Error);
            }
        }
    }
}
