/*
 * Shows a modal progress dialog that runs a caller-supplied task on a thread-pool thread and
 * closes itself once the task ends. The window passes itself to its view model as IClose. The view
 * model's activation needs BackGroundTask set beforehand; it then creates the cancel command,
 * watches IsDone and starts the task. The dialog result is true unless cancel was pressed or the
 * task threw.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Dialogs.ShowProgress
{
    public partial class ShowProgress : IClose
    {
        public ShowProgress()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
            Title = Properties.Current.ToolName;

            // The view model gets this window only as IClose, so it can end the dialog without
            // knowing the concrete window type.
            ViewModel = new ShowProgressVm(this);
            this.WhenActivated(disposables =>
                {
                    this.OneWayBind(ViewModel, vm => vm.Title, v => v.titleTextBlock.Text)
                        .DisposeWith(disposables);

                    this.OneWayBind(ViewModel, v => v.CancelCmd, x => x.cancelButton.Command)
                        .DisposeWith(disposables);
                }
            );
        }

        /// <summary>
        /// DialogResult is set before Close so that the caller of ShowDialog receives true for a
        /// finished run and false for a canceled or failed one.
        /// </summary>
        public void Close(bool? result)
        {
            DialogResult = result;
            Close();
        }
    }

    public class ShowProgressVm : ViewModel
    {
        private readonly IClose _view;
        /// <summary>
        /// Set by the cancel command or by a thrown exception, and read once to pick the close
        /// result.
        /// </summary>
        private bool _isCanceled;
        /// <summary>
        /// Holds a source only while ExecuteTask runs, so pressing cancel outside that span just
        /// sets the flag.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        [Reactive] public string Title { get; set; }
        [Reactive] public bool IsDone { get; set; }
        public BackGroundTask BackGroundTask { get; set; }
        internal ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CancelCmd { get; set; }


        public ShowProgressVm(IClose view)
        {
            _view = view;
        }


        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            // BackGroundTask has to be assigned after construction and before the window is shown.
            if (BackGroundTask == null) throw new ArgumentNullException(nameof(BackGroundTask));
            CancelCmd = ReactiveCommand.Create<System.Reactive.Unit>(p =>
                {
                    // The flag is set before signalling, so the result is false even when the task
                    // ignores the token and returns normally.
                    _isCanceled = true;
                    _cancellationTokenSource?.Cancel();
                }
            );

            // The initial false value is filtered out; the close is moved to the UI thread because
            // ExecuteTask sets IsDone from a pool thread.
            this
                .WhenPropertyChanged(p => p.IsDone, true)
                .ObserveOn(RxApp.MainThreadScheduler) //after here we can bind to UI
                .Where(p => p.Value)
                .Subscribe(p => { _view.Close(!_isCanceled); })
                .DisposeWith(disposables);

            //이렇게 해야만 버튼이 enable이 된다.
            Task.Run(ExecuteTask);
        }

        /// <summary>
        /// Runs on a thread-pool thread. IsDone is set after the task returns or throws; a task
        /// that throws closes the dialog with false.
        /// </summary>
        private void ExecuteTask()
        {
            try
            {
                // Stored in the field so the cancel command can reach it; the using disposes it as
                // soon as Invoke returns.
                using (var cts = _cancellationTokenSource = new CancellationTokenSource())
                {
                    var ct = _cancellationTokenSource.Token;

                    BackGroundTask.Invoke(ct);
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                _isCanceled = true;
            }

            IsDone = true;
            // Clearing the field makes a later cancel press skip the disposed source through the
            // null-conditional call.
            _cancellationTokenSource = null;
        }
    }
}
