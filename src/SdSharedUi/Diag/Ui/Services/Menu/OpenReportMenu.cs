using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Diag.Sandbox;
using Diag.Ui.Dialogs;
using Diag.Ui.Pages;
using Microsoft.Win32;
using ReactiveUI;
using Seltabex.Ui.Lib;

namespace Diag.Ui.Services.Menu
{
    /// <summary>
    /// File\Open: picks a collected data file, opens it, and replaces the pages with the ones for
    /// the opened data. FileOpenedEvent tells listeners (the status bar) about each opened file.
    /// </summary>
    public class OpenReportMenu : MenuItem
    {
        public const string LtId = "Open";

        public const string Filter = "Diagnostic data (*.sdz3;*.zip;*.realm)|*.sdz3;*.zip;*.realm|All files (*.*)|*.*";

        public delegate void FileOpened(UserData userData);

        public event FileOpened FileOpenedEvent;

        private static string _mostRecentFolder;

        public OpenReportMenu()
        {
            Name = LtId;
            Header = LtId + "...";
            Command = ReactiveCommand.Create<System.Reactive.Unit>(p => Open(null));
        }

        /// <summary>
        /// File\Open: a null file is first asked for. The viewer's sd-open passes its file.
        /// </summary>
        public static void Open(string openFile)
        {
            try
            {
                if (openFile == null && !IsValidOpenFile(out openFile))
                    return;

                OpenSdz3File(openFile, SdFileType.Sdz3File, CreatePagesList, null);
                MainWindow.Current.ShowMainWindow();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                SdMessageBox.Show($"Error opening file: {ex.Message}", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Asks for a file to open (through the broker when sandboxed). False when nothing was
        /// chosen or the chosen file does not exist.
        /// </summary>
        public static bool IsValidOpenFile(out string openFile)
        {
            openFile = null;
            string chosen;

            if (SandboxServices.IsSandboxed)
            {
                SandboxServices.AllowOuterForeground();
                long ownerHwnd = SandboxDialogOwner.MainWindowHandle();
                var resp = SandboxDialogOwner.InvokeWithMessagePump(() =>
                    SandboxServices.PickOpenFile("Open", Filter, _mostRecentFolder, ownerHwnd));
                if (resp == null || !resp.Ok || resp.Cancelled || string.IsNullOrEmpty(resp.Path))
                {
                    if (resp != null && !resp.Ok && !string.IsNullOrEmpty(resp.Error))
                        SdMessageBox.Show(resp.Error);
                    return false;
                }

                chosen = resp.Path;
            }
            else
            {
                var dialog = new OpenFileDialog
                {
                    Title = "Open",
                    Filter = Filter,
                    CheckFileExists = true
                };
                if (!string.IsNullOrEmpty(_mostRecentFolder) && Directory.Exists(_mostRecentFolder))
                    dialog.InitialDirectory = _mostRecentFolder;

                if (dialog.ShowDialog() != true)
                    return false;

                chosen = dialog.FileName;
            }

            if (string.IsNullOrEmpty(chosen) || !File.Exists(chosen))
                return false;

            _mostRecentFolder = Path.GetDirectoryName(chosen);
            openFile = chosen;
            return true;
        }

        /// <summary>
        /// Opens the file in the progress dialog; when it opened, it becomes the current user data,
        /// the pages are replaced by createPagesList's (the first one selected) and shown for the
        /// file's type, the view tree is rebuilt and FileOpenedEvent is raised. fileOpened, when
        /// given, is called last.
        /// </summary>
        public static bool OpenSdz3File(string file, SdFileType sdFileType,
            Func<UserData, List<PageViewModel>> createPagesList, Action<UserData> fileOpened)
        {
            var showFileOpening = new ShowFileOpening();
            showFileOpening.ViewModel.Init(file, sdFileType);
            if (showFileOpening.ShowDialog() != true)
                return false;

            var userData = showFileOpening.ViewModel.UserData;
            if (userData == null || userData.SdFileType == SdFileType.Unknown)
            {
                SdMessageBox.Show($"Unable to open the file: {file}", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            Properties.Current.UserData = userData;

            var pages = createPagesList(userData);
            if (pages.Count > 0)
                pages[0].IsSelected = true;
            PageService.Current.Pages.Edit(list =>
            {
                list.Clear();
                list.AddRange(pages);
            });
            PageService.Current.SetVisibleForSdFileType(userData.SdFileType);

            ViewTreeService.Current.IsDirty = true;

            (MenuService.Current.Find("File\\Open") as OpenReportMenu)?.FileOpenedEvent?.Invoke(userData);
            fileOpened?.Invoke(userData);
            return true;
        }

        /// <summary>
        /// The pages shown for an opened data file, in page bar order.
        /// </summary>
        public static List<PageViewModel> CreatePagesList(UserData userData)
        {
            return new List<PageViewModel>
            {
                new HomeReadOnlyPageVm(userData),
                new FactsPageVm(userData),
                new InformationPageVm(userData),
                new ViewerPageVm(userData),
                new DatabasePageVm(userData),
                new ArchivePageVm(userData),
                new ReportPageVm(userData),
                new EPConsoleProactiveServicesPageVm(userData),
                new DlpEnforceProactiveServicesPageVm(userData)
            };
        }
    }
}
