using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using Diag.Database.Models.DalreLin;

namespace Diag.Ui.Services
{
    /// <summary>
    /// The viewer's tree of views, shared by every viewer page. Update rebuilds it when the data
    /// changed (another UserData, or IsDirty set after new views were collected); the list object
    /// stays the same, so bound trees are refreshed in place.
    /// </summary>
    public class ViewTreeService
    {
        public static ViewTreeService Current { get; } = new ViewTreeService();

        private UserData _userData;

        public bool IsDirty { get; set; }

        public List<ViewTreeItem> TreeItems { get; } = new List<ViewTreeItem>();

        public void Update(UserData userData)
        {
            if (userData == null)
                return;
            if (!IsDirty && ReferenceEquals(userData, _userData))
                return;

            _userData = userData;
            IsDirty = false;

            TreeItems.Clear();
            if (userData.DbFile != null)
            {
                using (var dbReader = userData.DbFile.GetDbReader())
                {
                    TreeItems.AddRange(
                        ViewTreeItem.CreateList(dbReader.All<SdView>().OrderBy(p => p.Path))
                            .OrderBy(p => p.Title));
                }
            }

            CollectionViewSource.GetDefaultView(TreeItems)?.Refresh();
        }
    }
}
