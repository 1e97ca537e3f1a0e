/*
 * Holds one message string whose changes ReactiveUI observers are notified of.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag
{
    public class UiMessage : ReactiveObject
    {
        [Reactive]
        public string Message { get; set; }
    }
}
