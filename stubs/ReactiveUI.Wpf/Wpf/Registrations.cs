// Stand-in for ReactiveUI.Wpf.Registrations of the ReactiveUI.Wpf package. ReactiveUI core finds
// this class by name when it initialises and lets it register the WPF services: view activation,
// dependency-property change notification, the bool/Visibility converter, the ItemsControl
// template hook, and the WPF dispatcher as RxApp.MainThreadScheduler.
using System;
using System.Reactive.Concurrency;
using System.Windows;
using System.Windows.Threading;

namespace ReactiveUI.Wpf
{
    public class Registrations : IWantsToRegisterStuff
    {
        public void Register(Action<Func<object>, Type> registerFunction)
        {
            registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
            registerFunction(() => new DependencyObjectObservableForProperty(), typeof(ICreatesObservableForProperty));
            registerFunction(() => new BooleanToVisibilityTypeConverter(), typeof(IBindingTypeConverter));
            registerFunction(() => new AutoDataTemplateBindingHook(), typeof(IPropertyBindingHook));

            // Until a WPF Application exists, WaitForDispatcherScheduler runs work on the current thread.
            RxApp.MainThreadScheduler = new WaitForDispatcherScheduler(() =>
            {
                var dispatcher = Application.Current?.Dispatcher
                                 ?? throw new InvalidOperationException("No WPF application yet");
                return new SynchronizationContextScheduler(new DispatcherSynchronizationContext(dispatcher));
            });
        }
    }
}
