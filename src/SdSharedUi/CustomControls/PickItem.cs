/*
 * Wraps one column value for a pick list, giving it a display title, a selection flag and a sort
 * order. Selection changes are reported to the owning IPickSelection; in single-selection mode,
 * selecting one item deselects the previous one.
 */
using System;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    public class PickItem : ReactiveObject, IComparable<PickItem>
    {
        public IComparable Item { get; set; }
        /// <summary>
        /// Line breaks become spaces so multi-line values fit on one row; a null value shows as an
        /// empty string.
        /// </summary>
        public string      Title => Item?.ToString().Replace('\r', ' ').Replace('\n', ' ') ?? "";

        /// <summary>
        /// text to highlight from a filter search 
        /// </summary>
        public string HighlightPhrase { get; set; }

        private IPickSelection _pickSelection;

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // unselect the current selected value when we select another value
                if (_pickSelection.IsSingleSelection)
                {
                    if (_pickSelection.Selected != null)
                    {
                        // Selected is cleared before the old item is deselected, so that item's
                        // own setter finds no current selection and does not recurse back.
                        var tmp = _pickSelection.Selected;
                        _pickSelection.Selected = null;
                        tmp.IsSelected = false;
                    }
                }

                _pickSelection.Selected = value ? this : null;
                _isSelected = value;
                this.RaisePropertyChanged();
            }            
        }

        public PickItem(IComparable item, IPickSelection pickSelection)
        {
            Item = item;
            _pickSelection = pickSelection;
        }


        /// <summary>
        /// Sorting the values of the Items
        /// </summary>
        /// <param name="that"></param>
        /// <returns></returns>
        public int CompareTo(PickItem that)
        {
            // Null values sort first and two nulls compare equal, giving an order like null, 3, 7;
            // a non-null value is compared with the other item's value by its own CompareTo.
            if (Item == null)
            {
                if (that.Item != null)
                    return -1;
                return   0;
            }
            return Item.CompareTo(that.Item);
        }
    }
}
