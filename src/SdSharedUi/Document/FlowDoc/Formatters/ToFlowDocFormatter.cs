/*
 * Base for formatters that render one document element type T into the flow document. Subclasses
 * implement OnAdd. OnItemsSettings lets a subclass give child elements altered settings; by
 * default it passes the same object on. AddItems walks a collection's displayed children and keeps
 * the element's style pushed while they are formatted.
 */
using System.Collections.Generic;
using Diag.Document;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
    /// <summary>
    /// Prototype of all ToFlowDoc formatter classes.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal abstract partial class ToFlowDocFormatter<T> : IToFlowDocFormatter where T : Element
    {
        protected abstract void OnAdd(T element, ToFlowDocSettings flowDocSettings);

        /// <summary>
        /// Returning the same instance means children share and change the parent's settings,
        /// including its style and block stacks.
        /// </summary>
        protected virtual ToFlowDocSettings OnItemsSettings(T element, ToFlowDocSettings flowDocSettings)
        {
            return flowDocSettings;
        }

        private void AddItems(T element, ToFlowDocSettings flowDocSettings)
        {
            // An element that is not a Collection<Element> has no children here, so nothing is
            // done.
            var collection = element as Collection<Element>;
            if (collection == null)
                return;

            if (element.Style != null)
                flowDocSettings.Styles.Push(element.Style);

            // Children that are not displayed for the current settings are filtered out before any
            // of them is formatted.
            List<Element> items = collection.Items.FindAll(p => p.IsDisplayed(flowDocSettings));
            foreach (var i in items)
            {
                ToFlowDocSettings elementSettings = i.ItemsSettings(flowDocSettings);
                i.AddToFlowDoc(elementSettings);
            }

            // Pops only when the matching push happened above, which keeps the style stack
            // balanced for sibling elements.
            if (element.Style != null)
                flowDocSettings.Styles.Pop();
        }
    }
}
