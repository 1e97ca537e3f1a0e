/*
 * Code-behind that hosts the view model's WinForms LogJoint form inside the WPF page by binding
 * it, one way, as the child of the logJointHost element.
 */
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Forms.Integration;

namespace Diag.Ui.Pages
{
    public partial class LogJointPage
    {
        public LogJointPage()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel,
                    vm => vm.LogJointMainForm,
                    v => v.logJointHost.Child)
                    .DisposeWith(disposables);
            });
        }
    }
}
