/*
 * Maps product family short names, given as enum values or as strings, to display titles loaded
 * from the SdProduct table. InitTitles must run before either GetTitle overload; until then, and
 * for any unknown key, the lookups return the text None.
 */
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models.DalreLin;

namespace Diag
{
    public class FamilyName

    {
        public enum FamilyShortName
        {
            None,
            Caf,
            Dlp,
            Esa,
            Linux,
            Msft,
            Oracle,
            Sea,
            Spe,
            Sep,
            DalreLin,
            Wss,
            Xdr,
            Dspm,
            Dcs
        }

        private readonly Dictionary<string, string> _strTitleMap = new Dictionary<string, string>();
        /// <summary>
        /// Kept apart from the string map because each record carries its family both as an enum
        /// value and as a string.
        /// </summary>
        private readonly Dictionary<FamilyShortName, string> _enumTitleMap = new Dictionary<FamilyShortName, string>();

        public void InitTitles(IDbFile dbFile)
        {
            // Many product records share a family, so only the first record seen for each key sets
            // its title; later duplicates are skipped rather than making Add throw.
            using (var reader = dbFile.GetDbReader())
            {
                foreach (var rec in reader.All<SdProduct>())
                {
                    if (!_enumTitleMap.ContainsKey(rec.FamilyShortName))
                    {
                        _enumTitleMap.Add(rec.FamilyShortName, rec.FamilyTitle);
                    }
                    if (!_strTitleMap.ContainsKey(rec.FamilyShortNameStr))
                    {
                        _strTitleMap.Add(rec.FamilyShortNameStr, rec.FamilyTitle);
                    }
                }
            }
        }

        public string GetTitle(string familyShortNameStr)
        {
            return !_strTitleMap.TryGetValue(familyShortNameStr, out var title) ? FamilyShortName.None.ToString() : title;
        }

        public string GetTitle(FamilyShortName familyShortName)
        {
            return !_enumTitleMap.TryGetValue(familyShortName, out var title) ? FamilyShortName.None.ToString() : title;
        }
   
    }
}
