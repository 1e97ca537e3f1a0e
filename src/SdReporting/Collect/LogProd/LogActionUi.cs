/*
 * Holds the observable display state of one log action. The [Reactive] setters raise change
 * notifications for views bound to these properties.
 */
using System.Text.Json.Serialization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.LogProd
{
    /// <summary>
    ///  JsonDerivedType must exist to support $type for inherited classes 
    /// </summary>

    [JsonDerivedType(typeof(LogActionUi), "Diag.Collect.LogProd.LogActionUi")] // Support derived classes
    public class LogActionUi : ReactiveObject
    {
        [Reactive] public string Description { get; set; }
        [Reactive] public string StatusSourceIcon { get; set; }
        [Reactive] public bool HasRun { get; set; }
        [Reactive] public bool HasNotRun { get; set; }
        [Reactive] public bool IsRunning { get; set; }
        [Reactive] public string ProdComponentTitle { get; set; }

        public LogActionUi()
        {
        }

        public LogActionUi(string prodComponentTitle, string description)
        {
            ProdComponentTitle = prodComponentTitle;
            Description = description;
            // A new action starts as not run. HasRun and HasNotRun are separate flags, so any
            // change must set both of them.
            HasNotRun = true;
        }

        /// <summary>
        /// Puts the three run flags back to the state the two-argument constructor sets, and leaves
        /// the title, description and icon unchanged.
        /// </summary>
        public void ResetUi()
        {
            HasRun = false;
            HasNotRun = true;
            IsRunning = false;
        }
    }
}
