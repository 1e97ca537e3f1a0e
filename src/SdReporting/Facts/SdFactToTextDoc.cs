using Diag.Database.Models.DalreLin;
using System;
using System.Text;

namespace Diag.Facts {
	/// <summary>
	/// Standard formatted output
	/// </summary>
	public static class SdFactToTextDoc {
		/// <summary>
		/// This is the single finding section.
		/// </summary>
		/// <param name="sdFact">The fact</param>
		/// <param name="productTitle">The short product name</param>
		/// <param name="sdVersion">The fact version that the client put in the .diag file</param>
		public static string ToTextDoc(this SdFact sdFact, string productTitle, Version sdVersion) {
			var str = new StringBuilder();

			str.AppendLine("Product\t" + productTitle);
			str.AppendLine("Fact\t" + sdFact.Fact);
			str.AppendLine("Status\t" + sdFact.StatusAsText);
			// Impact and Recommendation lines appear only when set, so a fact without them yields
			// just the three fixed lines.
			if (!sdFact.Impact.IsNullOrEmpty()) {
				str.AppendLine("Impact\t" + sdFact.Impact);
			}
			if (!sdFact.Recommendation.IsNullOrEmpty()) {
				str.AppendLine("Recommend\t" + sdFact.Recommendation);
			}
			// The loop adds nothing to the output, so Details facts currently produce the same
			// text as others.
			if (sdFact.DisplayType == SdFact.Enums.DisplayType.Details) {
				foreach (SdFactCheck sdFact2 in sdFact.SdFactChecks) {
				}
			}

			return str.ToString();
		}
	}
}
