using ReactiveUI;

namespace Diag.Ui
{
    /// <summary>
    /// A view model that a RoutingState can navigate to; HostScreen is the screen that shows it.
    /// </summary>
    public abstract class RoutableViewModel : ViewModel, IRoutableViewModel
    {
        protected RoutableViewModel()
        {
        }

        protected RoutableViewModel(IScreen hostScreen)
        {
            HostScreen = hostScreen;
        }

        public virtual string UrlPathSegment => GetType().Name;

        public IScreen HostScreen { get; }
    }
}
