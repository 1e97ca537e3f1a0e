/*
 * Base class for explorer tree nodes, exposing a bindable name, icon, expansion state, selection
 * state and child list. Subclasses load children from the database. The overloads that take only
 * UserData open a reader from UserData.DbFile, run the fill and dispose the reader once it
 * returns. IsItemsSet lets a subclass skip loading children a second time.
 */
using System.Collections.Generic;
using Diag.Database;
using Diag.Ui.Images;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.CustomControls
{
    public abstract class ExpTreeItem : ReactiveObject
    {
        [Reactive]
        public string Source { get; set; }

        [Reactive]
        public string Name { get; set; }

        private bool _isExpanded = false;
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                // The setter is hand-written so the icon follows the state, showing the open
                // folder when expanded and the closed one when collapsed; the manual change notice
                // is needed because no Reactive attribute covers this property.
                Source = value ? WinUiImage.CreateSource("FolderOpen16.png") : WinUiImage.CreateSource("Directory.png");
                this.RaisePropertyChanged();
            }
        }

        [Reactive]
        public bool IsSelected { get; set; } = false;

        /// <summary>
        /// Change notices fire only when the list itself is replaced, not when entries are added or
        /// cleared.
        /// </summary>
        [Reactive]
        public List<ExpTreeItem> Items { get; set; }

        public abstract string Path { get; }

        public abstract ExpTreeItem FillChildItems(IDbReader dbReader, UserData userData);
        public abstract ExpTreeItem FillTopLevel(IDbReader dbReader, UserData userData);
        public abstract ExpTreeDetail CreateDetails(UserData userData);

        protected bool IsItemsSet { get; set; }

        public ExpTreeItem FillChildItems(UserData userData)
        {
            using (IDbReader dbReader = userData.DbFile.GetDbReader())
            {
                return FillChildItems(dbReader, userData);
            }
        }

        public ExpTreeItem FillTopLevel(UserData userData)
        {
            using (IDbReader dbReader = userData.DbFile.GetDbReader())
            {
                return FillTopLevel(dbReader, userData);
            }
        }

        protected ExpTreeItem()
        {
            Source = WinUiImage.CreateSource("Directory.png");
            Items = new List<ExpTreeItem>();
        }
    }
}
