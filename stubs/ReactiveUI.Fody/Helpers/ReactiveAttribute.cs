// Stand-in for ReactiveUI.Fody's ReactiveUI.Fody.Helpers.ReactiveAttribute (package not served).
// The in-solution weaver stubs/ReactiveUI.Fody.Weaver (ReactiveUI.Fody.Fody.dll) rewrites the
// setter of every auto-property carrying this attribute into this.RaiseAndSetIfChanged(ref field, value).
using System;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>Marks an auto-property of a ReactiveObject whose setter raises change notifications.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
