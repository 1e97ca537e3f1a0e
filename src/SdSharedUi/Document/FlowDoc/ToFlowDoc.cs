/*
 * Builds a WPF FlowDocument from a whole SdDoc. It creates the document, attaches the shared
 * resource dictionaries and base style, and opens a database reader from the user data. Each
 * top-level item then goes through the formatter dispatch in ToFlowDocExtensions, all sharing one
 * settings object. The reader stays open only for that conversion.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Diag.Ui.Document.FlowDoc.Formatters;
using Diag.Document;

namespace Diag.Ui.Document.FlowDoc
{
    /// <summary>
    /// Converts any type of System Document elements to an instance of flow document.
    /// </summary>
    public class ToFlowDoc
    {
        private readonly SdDoc _doc;
        private readonly UserData _userDb;
        public ToFlowDoc(SdDoc doc, UserData userData)
        {
            _doc = doc;
            _userDb = userData;
        }
        /// <summary>
        /// Create FlowDocument  instance.
        /// </summary>
        /// <param name="display"></param>
        /// <returns></returns>
        public FlowDocument Create(Display display)
        {
            FlowDocument flowDoc = new FlowDocument();
            SetResourceDictionary(flowDoc);
            // A resource reference, not a one-time lookup, so the style resolves from the
            // dictionaries merged just above and follows later changes to that resource.
            flowDoc.SetResourceReference(FlowDocument.StyleProperty, "SdFontStyle");
            flowDoc.Background = Brushes.White;
            // The reader is disposed when Create returns, so every database read made by
            // formatters must happen inside this block.
            using (var reader = _userDb.DbFile.GetDbReader())
            {
                // Output is fixed to Screen; the settings carry the document, display, user data
                // and reader to each formatter.
                var settings = new ToFlowDocSettings(flowDoc, display, Output.Screen, _doc, _userDb,
                    reader);
                foreach (var i in _doc.Items)
                    i.AddToFlowDoc(settings);

                return flowDoc;
            }
        }

        /// <summary>
        /// The two dictionaries are merged in this order; where both define the same key, WPF uses
        /// the one merged later, NorthStarUi.
        /// </summary>
        internal static void SetResourceDictionary(FlowDocument flowDoc)
        {
            flowDoc.Resources.MergedDictionaries.Add((new ResourceDictionary()
            {
                Source = new Uri("/SdSharedUi;component/Resources/Dictionary.xaml", UriKind.RelativeOrAbsolute)
            }));
            flowDoc.Resources.MergedDictionaries.Add(new ResourceDictionary()
            {
                Source = new Uri("/SdSharedUi;component/Resources/NorthStarUi.xaml", UriKind.RelativeOrAbsolute)
            });
        }
    }
}
