/*
 * Wraps an archive record and the user's data as a list entry that sorts by its displayed name and
 * opens the archive in a viewer tab when double-clicked. The name is taken from the archive's file
 * name at construction. On a double-click the entry first checks that an archive reader exists,
 * then finds the "Viewer" page and adds a tree item for the archive's full file name.
 */
using System;
using Diag.Database.Models.DalreLin;
using Diag.Ui.Pages;
using Diag.Ui.Services;
using System.Windows;
using Diag.Database.Models;
using Diag.Script;

namespace Diag.Ui.CustomControls
{
    public class SdArchiveUi: IDoubleClick, IComparable
    {
        public SdArchive SdArchive { get; }
        public UserData UserData { get; }
        public string Name { get; set; }

        public SdArchiveUi(SdArchive sdArchive, UserData userData)
        {
            SdArchive = sdArchive;
            UserData = userData;
            // Name is settable, and both ToString and CompareTo read it, so a later rename changes
            // how the entry sorts.
            Name = SdArchive.GetFileName();
        }


        public void DoubleClicked()
        {
            // Without an archive reader nothing is opened; the user gets a message box instead.
            if (UserData.ArchiveReader == null)
            {
                MessageBox.Show("Unable to use the archive as it is not present.");
                return;
            }

            var page = PageService.Current.FindPageViewModel<ViewerPageVm>("Viewer");
            // If no viewer page is registered, the method returns without any message.
            if (page == null) return;

            switch (SdArchive.FormatType)
            {
                default:
                {
                    // A non-empty DatabaseTypeId builds the editor item from that id; a null or
                    // empty id wraps the archive in SdArchiveNonDb instead.
                    var viewEditorItem = (!string.IsNullOrEmpty(SdArchive.DatabaseTypeId))
                        ? new ViewEditorItem(null, SdArchive.DatabaseTypeId)
                        : new ViewEditorItem(null,
                            new SdArchiveNonDb(SdArchive));
                    var item = new ViewTreeItem(Name,
                        new SdView(SdArchive.GetFullFileName(), SdViewType.Unknown, viewEditorItem));
                    page.AddNewTab(item);
                    break;
                }
            }

        }
        public override string ToString()
        {
            return Name;
        }

        public int CompareTo(object obj)
        {
            // Compares Name with the other object's ToString(), so any object compares by its
            // string form; a null obj or a null Name throws.
            return Name.CompareTo(obj.ToString());
        }
    }

}
