/*
 * Holds one row-count status entry (Total, Displayed or Selected) for a data grid. Count raises
 * change notifications through the Reactive attribute. Set finds an entry in a list by its Id and
 * writes the new count. GridStatusItem is a single static list of three entries, so every
 * collection that adds its items holds these same objects.
 */
using System.Collections.Generic;
using System.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Seltabex.Ui.CustomControls
{
    public class SdDataGridStatus : ReactiveObject
    {
        public enum StatusType { Total = 0, Displayed = 1, Selected = 2 };

        public static List<SdDataGridStatus> GridStatusItem = new List<SdDataGridStatus> { 
            new SdDataGridStatus(SdDataGridStatus.StatusType.Total), 
            new SdDataGridStatus(SdDataGridStatus.StatusType.Displayed),
            new SdDataGridStatus(SdDataGridStatus.StatusType.Selected) };

        public SdDataGridStatus.StatusType Id { get; }
        public string Title { get; }

        [Reactive]
        public int Count { get; set; }

        public SdDataGridStatus(SdDataGridStatus.StatusType id)
        {
            Id = id;
            Title = id.ToString();
        }

        public SdDataGridStatus(SdDataGridStatus.StatusType id, string title)
        {
            Id = id;
            Title = title;
        }

        public SdDataGridStatus(SdDataGridStatus.StatusType id, string title, int count)
            : this(id, title)
        {
            Count = count;
        }

        public static void Set(IList<SdDataGridStatus> statusItems, SdDataGridStatus.StatusType id, int count)
        {
            // The list is copied only so Find can be used. If no entry has the id, nothing
            // happens; if the count is already equal, no assignment is made.
            SdDataGridStatus statusItem = statusItems.ToList().Find((p) => { return p.Id == id; });
            if (statusItem == null) return;
            if (statusItem.Count != count)
            {
                statusItem.Count = count;
            }
        }
    }
}
