/*
 * Holds a FactVm that the owning window assigns from its embedded control; Init forwards the fact
 * and file to it and does nothing while FactVm is null.
 */
using System.Reactive.Disposables;
using Diag.Database.Models.DalreLin;
using Diag.Ui.CustomControls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Dialogs
{
    public class ShowFactVm : ViewModel
    {
        public FactVm FactVm { get; set; }

        public void Init(SdFact sdFact, ISdFile sdFile)
        {
            FactVm?.Init(sdFact, sdFile);
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            //No need to implement as FactVm is initialized elsewhere
        }
    }
}
