using System;

namespace Diag.Reports.Sep
{
    //
    // Version helpers for SEP
    // 
    //

    public static class SepVersion
    {
        /// <summary>
        /// Parse the ru and mp from the dotted version
        /// </summary>
        public static void ParseRuMp(string dottedVersion, out int ru, out int mp)
        {
            // Both outputs stay 0 when the version is null or has fewer than four parts.
            ru = 0; mp = 0;
            string[] splVersion = dottedVersion?.Split('.');
            if (splVersion == null || splVersion.Length < 4) { return; }

            int bfLen = 3;
            string last = splVersion[3];
            // The last part is taken as ru digits followed by a three-digit tail, and at least one
            // digit always goes to ru; for example "1500" gives ru 1 and mp 5.
            int len = Math.Max(last.Length - bfLen, 1);
            int.TryParse(last.Substring(0, Math.Min(len, last.Length)), out ru);

            //MP of 1 digit
            if (last.Length > len)
            {
                int.TryParse(last.Substring(len, 1), out mp);
            }

            if (ru < 0) { ru = 0; }
            if (mp < 0) { mp = 0; }
        }
    }
}
