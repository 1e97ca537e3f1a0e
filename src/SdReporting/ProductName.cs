/*
 * Maps product and family short names, each as enum values and as strings, to display titles read
 * from the SdProduct table. InitTitles fills all four maps in one pass over the records. Each
 * lookup method then reads one map and returns the text None for a missing key, including every
 * key when InitTitles has not run.
 */
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models.DalreLin;

namespace Diag
{
    public class ProductName
    {
        public enum ProductShortName
        {
            None,
            Caf,
            CbcBlade,
            DlpAgent,
            DlpDetection,
            DlpEnforce,
            Esa,
            LinuxOs,
            MsftOs,
            MsftExchange,
            MsftIis,
            MsftPowerShell,
            MsftSql,
            OracleDb,
            Sea,
            SpeServer,
            SpeConsole,
            SepAgent,
            SepConsole,
            SepBlade,
            Syvenor,
            SyvenorWin,
            SyvenorLinux,
            SyvenorMac,
            DalreLin,
            Wss,
            WssAgent,
            WssBlade,
            WssWebSecurity,
            WssCloud,
            EndpointXDR,
            EndpointDspm,
            DcsServer,
            Unknown,
            Shared,
            // Products and components the product classes name, which no detection script lists.
            AlvovioEndpointSecurity,
            AlvovioCore,
            WebCachedWss,
            WebCachedSpe,
            WebCachedWse,
            EdrAgent,
            WscI,
            SepEndpointWin,
            SepServerWin,
            Xdr
        }

        /// <summary>
        /// These maps use the default string comparer, so string lookups are case-sensitive.
        /// </summary>
        private Dictionary<string, string> _strProductTitleMap = new Dictionary<string, string>();
        private Dictionary<ProductShortName, string> _enumProductTitleMap = new Dictionary<ProductShortName, string>();
        private Dictionary<string, string> _strFamilyTitleMap = new Dictionary<string, string>();
        private Dictionary<FamilyName.FamilyShortName, string> _enumFamilyTitleMap = new Dictionary<FamilyName.FamilyShortName, string>();

        public void InitTitles(IDbFile dbFile)
        {
            using (var reader = dbFile.GetDbReader())
            {
                // Families repeat across products, and short names may repeat across records, so
                // each map keeps the title of the first record seen for a key and ignores later
                // ones. For example, two Sep records titled A and then B leave Sep mapped to A.
                foreach (var rec in reader.All<SdProduct>())
                {
                    if (!_strProductTitleMap.ContainsKey(rec.ProductShortNameStr))
                    {
                        _strProductTitleMap.Add(rec.ProductShortNameStr, rec.ProductTitle);
                    }
                    if (!_enumProductTitleMap.ContainsKey(rec.ProductShortName))
                    {
                        _enumProductTitleMap.Add(rec.ProductShortName, rec.ProductTitle);
                    }

                    if (!_strFamilyTitleMap.ContainsKey(rec.FamilyShortNameStr))
                    {
                        _strFamilyTitleMap.Add(rec.FamilyShortNameStr, rec.FamilyTitle);
                    }
                    if (!_enumFamilyTitleMap.ContainsKey(rec.FamilyShortName))
                    {
                        _enumFamilyTitleMap.Add(rec.FamilyShortName, rec.FamilyTitle);
                    }
                }
            }
        }

        public string GetProductTitle(string productShortNameStr)
        {
            // Falls back to the name of ProductShortName.None, so callers cannot tell a missing
            // key from a product actually titled None.
            return !_strProductTitleMap.TryGetValue(productShortNameStr, out var title)
                ? ProductShortName.None.ToString() : title;
        }

        public string GetProductTitle(ProductShortName productShortName)
        {
            return !_enumProductTitleMap.TryGetValue(productShortName, out var title)
                ? ProductShortName.None.ToString() : title;
        }

        /// <summary>
        /// Looks productShortNameStr up in the family string map, which InitTitles keys by each
        /// record's FamilyShortNameStr.
        /// </summary>
        public string GetFamilyTitle(string productShortNameStr)
        {
            return !_strFamilyTitleMap.TryGetValue(productShortNameStr, out var title)
                ? ProductShortName.None.ToString() : title;
        }

        /// <summary>
        /// Returns the family's title, not its short name, from the enum-keyed family map.
        /// </summary>
        public string GetFamily(Diag.FamilyName.FamilyShortName familyShortName)
        {
            return !_enumFamilyTitleMap.TryGetValue(familyShortName, out var title)
                ? ProductShortName.None.ToString() : title;
        }
    }
}
