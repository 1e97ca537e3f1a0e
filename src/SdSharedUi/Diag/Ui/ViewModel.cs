using System.Reactive.Disposables;
using ReactiveUI;

namespace Diag.Ui
{
    /// <summary>
    /// Base of the UI view models. The view's activation activates the view model: OnActivated runs
    /// on each activation (HasBeenActivated is false during the first one), OnDeactivation when the
    /// view goes away.
    /// </summary>
    public abstract class ViewModel : ReactiveObject, IActivatableViewModel
    {
        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        /// <summary>
        /// True once the first activation has run.
        /// </summary>
        public bool HasBeenActivated { get; private set; }

        /// <summary>
        /// Set by a view model once its data is loaded, so a later activation reuses it instead of
        /// loading again.
        /// </summary>
        public bool IsValidData { get; set; }

        protected ViewModel()
        {
            this.WhenActivated(disposables =>
            {
                OnActivated(disposables);
                HasBeenActivated = true;
                Disposable.Create(OnDeactivation).DisposeWith(disposables);
            });
        }

        protected virtual void OnActivated(CompositeDisposable disposables)
        {
        }

        protected virtual void OnDeactivation()
        {
        }
    }
}
