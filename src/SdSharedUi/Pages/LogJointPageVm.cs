/*
 * View model for the database-only LogJoint page. It holds a WinForms form produced by a factory
 * passed in at construction. The form is created on the first activation and reused on later ones,
 * because the null check skips the factory once LogJointMainForm is set.
 */
using Ookii.Dialogs.Wpf;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive.Disposables;
using System.Windows.Forms;

namespace Diag.Ui.Pages
{
    public class LogJointPageVm : PageViewModel
    {
        /// <summary>
        /// The factory is stored rather than called here, so the form is not built until the page
        /// is first activated.
        /// </summary>
        private Func<Form> _createLogJointMainForm;

        public override SdFileType ForSdFileType
        {
            get
            {
                return SdFileType.DbOnly;
            }
        }

        [Reactive]
        public Form LogJointMainForm { get; set; }

        public LogJointPageVm(UserData userData, Func<Form> createLogJointMainForm)
            : base(userData)
        {
            _createLogJointMainForm = createLogJointMainForm;
            Id = "LogJoint";
            Title = "LogJoint";
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            if (LogJointMainForm == null)
            {
                LogJointMainForm = _createLogJointMainForm();
            }
        }
    }
}
