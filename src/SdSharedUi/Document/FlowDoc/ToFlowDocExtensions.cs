/*
 * Dispatches document elements to formatters by runtime type and turns Text elements into WPF
 * Runs. GetFormatter looks up the element's type, then each of its base types, in a fixed table,
 * so a subclass uses its nearest mapped ancestor's formatter. Types with no mapped ancestor are
 * skipped silently. AddToFlowDoc applies the current style stack before formatting, and
 * ItemsSettings lets a formatter hand adjusted settings to its children.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using Diag.Ui.Document.FlowDoc.Formatters;
using Diag.Document;
using TextAlignment = System.Windows.TextAlignment;

namespace Diag.Ui.Document.FlowDoc
{
    /// <summary>
    /// Holds extensions methods for ToFlowDoc class.
    /// </summary>
    internal static class ToFlowDocExtensions
    {
        internal static void Append(this System.Windows.Documents.Paragraph paragraph, Text text, ToFlowDocSettings flowDocSettings)
        {
            // Link texts add nothing to the paragraph here.
            if (text is Link)
                return;

            Run run;
            // The value is resolved against the SD file and database reader carried in the
            // settings, so the reader must still be open; ToString gives the run's text.
            var tmp = text.GetValue(flowDocSettings.SdFile, flowDocSettings.DbReader);
            var doc1 = tmp.ToString();

            run = new Run(doc1);

            // Each flag is checked on its own, so a combination such as Bold|Underline sets both
            // the weight and the decoration.
            Diag.Document.FontStyle fontStyle = text.FontStyle;
            if ((fontStyle & Diag.Document.FontStyle.Bold) == Diag.Document.FontStyle.Bold)
                run.FontWeight = System.Windows.FontWeights.Bold;
            if ((fontStyle & Diag.Document.FontStyle.Italic) == Diag.Document.FontStyle.Italic)
                run.FontStyle = System.Windows.FontStyles.Italic;
            if ((fontStyle & Diag.Document.FontStyle.Underline) == Diag.Document.FontStyle.Underline)
                run.TextDecorations = TextDecorations.Underline;
            // A size of 0 or NaN leaves the run inheriting its size from the paragraph.
            if (text.FontSize.IsFontSize())
                run.FontSize = text.FontSize;

            paragraph.Inlines.Add(run);
        }

        internal static ToFlowDocSettings ItemsSettings(this Element element, ToFlowDocSettings flowDocSettings)
        {
            // Non-formateable types are just ignored...
            IToFlowDocFormatter formater = GetFormatter(element.GetType());
            if (formater == null)
                return flowDocSettings;

            return formater.ItemsSettings(element, flowDocSettings);
        }

        internal static void AddToFlowDoc(this Element element, ToFlowDocSettings flowDocSettings)
        {
            if (element == null)
                return;

            // Non-formateable types are just ignored...
            IToFlowDocFormatter formater = GetFormatter(element.GetType());
            if (formater == null)
                return;

            // Style is set before formatting, so the formatter sees the effective style built up
            // from enclosing elements.
            element.SetStyle(flowDocSettings.Styles);
            formater.AddToFlowDoc(element, flowDocSettings);
        }

        /// <summary>
        /// Keys are exact types. Load and LoadResource have entries of their own, so a lookup for
        /// them stops there and does not reach a base type's entry.
        /// </summary>
        private static readonly Dictionary<Type, IToFlowDocFormatter> _TypeMappings =
            new Dictionary<Type, IToFlowDocFormatter>()
            {
                {typeof(Diag.Document.DocStatus), new DocStatusFormatter()},
                {typeof(Diag.Document.Elements), new ElementsFormatter()},
                {typeof(Diag.Document.Line), new LineFormatter()},
                {typeof(Diag.Document.Load), new NoFormatter()},
                {typeof(Diag.Document.LoadResource), new NoFormatter()},
                {typeof(Diag.Document.Paragraph), new ParagraphFormatter()},
                {typeof(Diag.Document.SectionTitle), new SectionTitleFormatter()},
                {typeof(Diag.Document.Text), new TextFormatter()},
                {typeof(Diag.Document.Url), new UrlFormatter()},
                {typeof(Diag.Document.Finding), new FindingFormatter()},
                {typeof(Diag.Document.Table), new TableFormatter()},
                {typeof(Diag.Document.TextList), new TextListFormatter()}
            };

        /// <summary>
        /// Walks up the inheritance chain. For a class derived from Text that has no entry of its
        /// own, the first lookup fails, the loop steps to Text and returns TextFormatter. The walk
        /// stops before Object and returns null when nothing in the chain is mapped.
        /// </summary>
        private static IToFlowDocFormatter GetFormatter(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
            {
                IToFlowDocFormatter formatter;
                if (_TypeMappings.TryGetValue(t, out formatter))
                    return formatter;
            }
            return null;
        }
    }
}
