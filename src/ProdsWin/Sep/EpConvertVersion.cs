/*
 * Shortens a dotted version to its first two parts plus up to two single digits taken from the
 * fourth part, and drops the third part.
 */
using System.Text;

using Diag.Collect.Product;

namespace Diag.Collect.Products.Win.Sep
{
    public class EpConvertVersion : ConvertVersion
    {
        public override string From(string dottedVersion)
        {
            string[] tokens = dottedVersion.Split('.');
            StringBuilder sb = new StringBuilder($"{tokens[0]}.{tokens[1]}");
            
            // For example, "14.3.0.1003" gives j="1" and m="0", so the result is "14.3.1". The
            // input needs a fourth part at least two characters long.
            string j = tokens[3].Substring(0, 1);
            if (j != "0")
            {
                sb.Append($".{j}");
            }

            string m = tokens[3].Substring(1, 1);
            if (m != "0")
            {
                sb.Append($".{m}");
            }

            return sb.ToString();
        }
    }
}
