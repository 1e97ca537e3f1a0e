/*
 * Holds the display texts of the protection finding, each made at creation by putting the product
 * title into a fixed format string.
 */
namespace Diag.Collect.Products.Win.Wss.Findings
{
    internal class IsProtectedFindingStr
    {
        private const string TitleOkStr = "{0} is providing protection";
        private const string TitleErrorStr = "{0} is not providing protection";
        private const string TitleNoDataStr = "Unable to determine if {0} is providing protection";
        private const string ImpactStr = "{0} protects the enterprise from cyber threats, controls and protects corporate use of cloud applications and the web, prevents data leaks, and ensures compliance with all company information and web/cloud access policies.";


        public string ProductTitle { get; set; }
        public string TitleOk { get; set; }
        public string TitleError { get; set; }
        public string TitleNoData { get; set; }

        public string Impact { get; set; }


        /// <summary>
        /// Fills every template with the same title; for a title T, TitleError becomes "T is not
        /// providing protection". Braces inside the title are inserted as is, because the title is
        /// the format argument, not the format.
        /// </summary>
        internal static IsProtectedFindingStr Create(string productTitle)
        {
            return new IsProtectedFindingStr
            {
                ProductTitle = productTitle,
                TitleOk = string.Format(TitleOkStr, productTitle),
                TitleError = string.Format(TitleErrorStr, productTitle),
                TitleNoData = string.Format(TitleNoDataStr, productTitle),
                Impact = string.Format(ImpactStr, productTitle)
            };
        }
    }
}
