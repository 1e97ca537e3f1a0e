/*
 * Placeholder highlighting definition named None, which EditorTextVm lists first and maps to null.
 * Its lookups return null, and its rule set, colors and properties are never set.
 */
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Highlighting;

namespace Diag.Ui.CustomControls
{
	public class NoHighLightingDef : IHighlightingDefinition
	{
		public HighlightingRuleSet GetNamedRuleSet(string name)
		{
			return null;
		}

		public HighlightingColor GetNamedColor(string name)
		{
			return null;
		}

		public string Name => "None";
		public HighlightingRuleSet MainRuleSet { get; }
		public IEnumerable<HighlightingColor> NamedHighlightingColors { get; }
		public IDictionary<string, string> Properties { get; }
	}
}
