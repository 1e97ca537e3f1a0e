/*
 * Builds a display title for a definition-folder mapping. A non-empty Title is used as it is;
 * otherwise UsageDatName is lower-cased, its underscore-separated words are capitalised, and
 * UpdateName then rewrites known leading prefixes.
 */
using System;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    public abstract class MapDef
    {
        protected string Title { get; set; }
        public string DefDirName { get; set; }
        public string UsageDatName { get; set; }
        public int MaxDefsAllowed { get; set; }

        protected MapDef() { }
        protected MapDef(string defDirName)
        {
            DefDirName = defDirName;
        }

        /// <summary>
        /// GetTitle(string) hands back any non-empty value as it is, so GetTitle() applies the
        /// capitalising and prefix rules to UsageDatName itself.
        /// </summary>
        public string GetTitle()
        {
            if (!Title.IsNullOrEmpty())
            {
                return GetTitle(Title);
            }

            // With no Title, a null or empty UsageDatName is returned unchanged; otherwise the
            // parsed and renamed UsageDatName is used.
            return UsageDatName.IsNullOrEmpty() ? GetTitle(UsageDatName) : UpdateName(ParseUsageDatName(UsageDatName));
        }

        public string GetTitle(string title)
        {
            if (!title.IsNullOrEmpty() || UsageDatName.IsNullOrEmpty()) { return title; }

            // This line is reached only when title is empty and UsageDatName is set, so the name
            // always comes from UsageDatName.
            string name = title.IsNullOrEmpty() ? ParseUsageDatName(UsageDatName) : ParseUsageDatName(title);
            return UpdateName(name);
        }

        private string ParseUsageDatName(string title)
        {
            // "SEP_BLADE_X" gives "Sep Blade X", which UpdateName turns into "X".
            return title.ToLower().CapitalizeWords(new[] { '_' }).Replace('_', ' ');
        }

        private string UpdateName(string name)
        {
            if (name.StartsWith("Sep Blade "))
            {
                return name.Substring(10);
            }

            // This check runs after the blade prefix is stripped, so "Sep Client" becomes "SEP
            // Client" while blade names drop their prefix entirely.
            if (name.StartsWith("Sep "))
            {
                return $"SEP {name.Substring(4)}";
            }

            if (name.StartsWith("Sec "))
            {
                return $"SEC {name.Substring(4)}";
            }

            return name;
        }

    }
}
