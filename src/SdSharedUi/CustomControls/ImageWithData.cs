/*
 * Defines grid and list items that pair an icon with a display name and react to a double-click.
 * ImageWithName is the base: it derives its image source from an image file name and does nothing
 * when double-clicked. ImageWithNoContent opens a window saying a file was not collected.
 * ImageWithTextFile opens a collected text file from the archive as a new tab on the Viewer page,
 * or explains why its contents are unavailable.
 */
using System;
using System.Windows;
using Diag.Database;
using Diag.Database.Models.FileSystem;
using Diag.Database.Models.DalreLin;
using Diag.Ui.Dialogs;
using Diag.Ui.Images;
using Diag.Ui.Pages;
using Diag.Ui.Services;

namespace Diag.Ui.CustomControls
{
    public class ImageWithName : IDoubleClick
    {
        private     string      _imageName;
        protected   UserData    UserData;

        /// <summary>
        /// Computed again on every read from the stored image name.
        /// </summary>
        public      string      Source      => WinUiImage.CreateSource(_imageName);
        public      string      Name        { get; set; }

        public ImageWithName(string imageName, string name, UserData userData)
        {
            _imageName  = imageName;
            Name        = name;
            UserData    = userData;
        }

        public override string ToString()
        {
            // Returns the display name, so text conversions of the item show the name instead of
            // the type name.
            return Name;
        }

        /// <summary>
        /// The default does nothing; subclasses override it to open a view.
        /// </summary>
        public virtual void DoubleClicked() { }
    }

    public class ImageWithNoContent : ImageWithName
    {
        public      string      File        { get; private set; }

        public ImageWithNoContent(string imageName, FsFile fsFile, UserData userData) : base(imageName, fsFile.Name, userData)
        {
            File        = fsFile.FullName;
        }

        public override void DoubleClicked()
        {
            // The window is given the file's full name to display.
            ShowNotCollected shownNotCollected = new ShowNotCollected {ViewModel = {Filename = File}};
            shownNotCollected.Show();
        }

    }

    public class ImageWithTextFile : ImageWithName
    {
        private         string          _file;
        /// <summary>
        /// Only the FsFile constructor sets this; items built from an SdArchive keep false.
        /// </summary>
        private         bool            _isArchiveError;

        public          string          FsFileId { get; }

        public ImageWithTextFile(string imageName, FsFile fsFile, UserData userData) : base(imageName, fsFile.Name, userData)
        {
            FsFileId            = fsFile.Id;
            _file               = fsFile.FullName;
            _isArchiveError     = fsFile.IsArchiveError;
        }

        public ImageWithTextFile(string imageName, SdArchive sdArchive, UserData userData) : base(imageName, sdArchive.GetFileName(), userData)
        {
            // For archive-built items the archive's DatabaseTypeId stands in as the id used by the
            // viewer.
            FsFileId            = sdArchive.DatabaseTypeId;
            _file               = sdArchive.GetFullFileName();
        }

        public override void DoubleClicked()
        {
            // This check runs first, so without an archive even files flagged as archive errors
            // show only this message.
            if (UserData.ArchiveReader == null)
            {
                MessageBox.Show("Unable to use the archive as it is not present.");
                return;
            }

            using (IDbReader dbReader = UserData.DbFile.GetDbReader())
            {
                if (_isArchiveError)
                {
                    SdArchiveError? sdArchiveError = dbReader.Find<SdArchiveError>(FsFileId);
                    // If a stored error record exists, its text is appended after a blank line;
                    // otherwise a generic message is shown.
                    string msg = sdArchiveError == null ? "The file contents are not available as there was an error archiving the file during data collection" :
                                                          "The file contents are not available as the following error happened during data collection:" + Environment.NewLine + Environment.NewLine + " " + sdArchiveError.Error;
                    SdMessageBox.Show(msg, MessageBoxButton.OK, MessageBoxImage.Warning);                    
                    return;
                }

                // If no page named Viewer is registered, the double-click silently does nothing.
                ViewerPageVm? viewerPageVm = PageService.Current.FindPageViewModel<ViewerPageVm>("Viewer");
                if (viewerPageVm == null)
                {
                    return;
                }

                // The editor item identifies the file by FsFileId and marks that id as an
                // SdArchive id.
                Script.ViewEditorItem      viewEditorItem = new Script.ViewEditorItem(null, FsFileId, Script.ViewEditorItem.IdDbType.SdArchive);
                Ui.Services.ViewTreeItem   viewTreeItem   = new ViewTreeItem(Name, new SdView(_file, SdViewType.TextFile, viewEditorItem));

                viewerPageVm.AddNewTab(viewTreeItem);
            }
        }
    }
}
