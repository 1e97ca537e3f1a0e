/*
 * Supplies the SPOC server type. Its URI comes from the first config path, in list order, whose
 * host can be read and is not "none". The scheme is chosen from that path's ssl flag.
 */
using System;
using System.Collections.Generic;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.Servers
{
    class SepSpocServer : SepCloudServer
    {
        /// <summary>
        /// The order of this list sets priority: the second path is tried only when the first is
        /// skipped.
        /// </summary>
        private static List<string> _ccPaths = new List<string>() { "oxygen\\agent\\spoc", "oxygen\\agent\\spoc_pch" };

        protected override string CcStatusKey => "Network\\Spoc\\Status";

        internal override string Type => "SPOC";

        protected override bool TryGetUri(out Uri uri)
        {
            foreach (string ccPath in _ccPaths)
            {
                LogFile.Current.Write("ccPath: " + ccPath);
                CcValueDto ccValueDtoCloud =
                    SepLib.GetCcValue(ccPath, "host", CcDtoHelper.CcValueType.String);
                // A failed, missing or "none" host skips to the next path.
                if (ccValueDtoCloud == null || ccValueDtoCloud.IsError) continue;
                if (ccValueDtoCloud?.ValueStr == "none") continue;

                CcValueDto ssl =
                    SepLib.GetCcValue(ccPath, "ssl", CcDtoHelper.CcValueType.Dword);
                // Only an ssl read error skips the path. A missing ssl value still gives an http
                // URI.
                if (ssl?.IsError == true) continue;

                string protocol = ssl?.ValueStr == "1" ? "https" : "http";
                uri = new Uri(protocol + "://" + ccValueDtoCloud?.ValueStr);
                return true;
            }

            // No path qualified, so CreateSdServer marks DNS invalid.
            uri = null;
            return false;
        }
    }
}
