/*
 * Wraps the log file records returned by LogFileParser.Find for the given user data and view
 * settings in an SdDataGridVm. The grid is built once in the constructor, and activation adds
 * nothing.
 */
using Seltabex.Ui.CustomControls;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Disposables;
using Diag.Ui.CustomControls.Parser;

namespace Diag.Ui.CustomControls
{
    public class LogFilesVm : ViewModel
    {
        #region Private Fields

        private UserData _userDb;
        private Script.ViewLogFiles _viewLogFiles;
        #endregion

        #region Public Properties

        [Reactive] public SdDataGridVm SdDataGridVm { get; set; }

        #endregion

        #region Constructor

        public LogFilesVm(
            UserData userData,
            Script.ViewLogFiles viewLogFiles)
        {
            _userDb = userData;
            _viewLogFiles = viewLogFiles;

            // The records are found eagerly when the view model is constructed, not when it is
            // activated.
            SdDataGridVm = new SdDataGridVm(LogFileParser.Find(userData, viewLogFiles));
        }

        #endregion

        #region Private Methods

        protected override void OnActivated(CompositeDisposable disposables)
        {
        }

        #endregion
    }
}
