/*
 * Splits a semicolon-separated communication status string into named last-connect and
 * last-attempt fields. It also turns the epoch and status codes into readable values. Fields are
 * set only when the string has at least eight parts; any parts past the eighth are ignored. Null,
 * empty or shorter input leaves every property null.
 */
using System;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    internal class CommunicationStatusParser
    {
        public string LastConnectEpoch { get; set; }
        public string LastConnectServer { get; set; }
        public string LastConnectPort { get; set; }
        public string LastConnectStatus { get; set; }
        public string LastAttemptEpoch { get; set; }
        public string LastAttemptServer { get; set; }
        public string LastAttemptPort { get; set; }
        public string LastAttemptStatus { get; set; }

        public CommunicationStatusParser(string value)
        {
            if (value.IsNullOrEmpty())
                return;

            // Position order is connect epoch, server and port (0–2), then attempt epoch, server
            // and port (3–5), then connect status (6) and attempt status (7). For
            // "a;b;c;d;e;f;g;h", LastConnectStatus is "g" and LastAttemptStatus is "h".
            var words = value.Split(';');
            if (words.Length >= 8)
            {
                LastConnectEpoch = words[0];
                LastConnectServer = words[1];
                LastConnectPort = words[2];
                LastAttemptEpoch = words[3];
                LastAttemptServer = words[4];
                LastAttemptPort = words[5];
                LastConnectStatus = words[6];
                LastAttemptStatus = words[7];
            }
        }

        /// <summary>
        /// Null or non-numeric text gives DateTimeOffset.MinValue. A number is read as seconds
        /// since the Unix epoch with a zero offset, and FromUnixTimeSeconds throws
        /// ArgumentOutOfRangeException when the number is beyond the range it supports.
        /// </summary>
        public DateTimeOffset ConvertEpochStr(string epochStr)
        {
            var isNumber = long.TryParse(epochStr, out long epochLong);
            if (!isNumber)
                return DateTimeOffset.MinValue;

            return DateTimeOffset.FromUnixTimeSeconds(epochLong);
        }

        /// <summary>
        /// Known codes map to fixed text, so "104" gives "Connection Timeout". Any other input
        /// falls to the default case, so "42" gives "Unknown Status Code: 42" and null gives
        /// "Unknown Status Code: ".
        /// </summary>
        public string ConvertStatus(string status)
        {
            switch (status)
            {
                case "0":
                    return "Success";
                case "100":
                    return "Internal Error";
                case "101":
                    return "Out of Memory";
                case "102":
                    return "Network Connection Error";
                case "103":
                    return "Connection Lost";
                case "104":
                    return "Connection Timeout";
                case "105":
                    return "Name Not Resolved";
                case "106":
                    return "Server Unreachable";
                case "107":
                    return "Security Certificate";
                case "108":
                    return "Connection Aborted";
                case "109":
                    return "Bad Request";
                case "110":
                    return "Forbidden";
                case "111":
                    return "Server Error";
                case "112":
                    return "Create Request Error";
                case "113":
                    return "Registration Error";
                case "114":
                    return "Index File Error";
                case "115":
                    return "Unknown Network";
                case "116":
                    return "Unknown Application";
                case "117":
                    return "Unknown Http Error";
                case "118":
                    return "No Online Nic";
                default:
                    return $"Unknown Status Code: {status}";
            }
        }
    }
}
