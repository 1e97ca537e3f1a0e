// Stand-in for the highlighting types of the AvalonEdit package (ICSharpCode.AvalonEdit.Highlighting).
// The stand-in editor draws no colours: a definition here is the named language the callers pick,
// which decides folding and indentation; it carries no rules or colours.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }

        HighlightingRuleSet MainRuleSet { get; }

        HighlightingRuleSet GetNamedRuleSet(string name);

        HighlightingColor GetNamedColor(string name);

        IEnumerable<HighlightingColor> NamedHighlightingColors { get; }

        IDictionary<string, string> Properties { get; }
    }

    public class HighlightingRuleSet
    {
    }

    public class HighlightingColor
    {
    }

    public class HighlightingManager
    {
        /// <summary>The languages the viewer names (offered in its list or matched for folding).</summary>
        private static readonly string[] Languages = { "XmlDoc", "C#", "HTML", "Java", "PHP", "C++", "XML", "Json" };

        private readonly List<IHighlightingDefinition> _definitions;

        private HighlightingManager()
        {
            _definitions = Languages.Select(n => (IHighlightingDefinition)new LanguageDefinition(n)).ToList();
        }

        public static HighlightingManager Instance { get; } = new();

        public ReadOnlyCollection<IHighlightingDefinition> HighlightingDefinitions => _definitions.AsReadOnly();

        private sealed class LanguageDefinition : IHighlightingDefinition
        {
            public LanguageDefinition(string name)
            {
                Name = name;
                MainRuleSet = new HighlightingRuleSet();
            }

            public string Name { get; }

            public HighlightingRuleSet MainRuleSet { get; }

            public HighlightingRuleSet GetNamedRuleSet(string name) =>
                string.IsNullOrEmpty(name) ? MainRuleSet : null;

            public HighlightingColor GetNamedColor(string name) => null;

            public IEnumerable<HighlightingColor> NamedHighlightingColors { get; } = new List<HighlightingColor>();

            public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();

            public override string ToString() => Name;
        }
    }
}
