/*
 * Holds the logging settings shown for the Protection Engine Console, where logging counts as
 * enabled exactly when debug logging is on. InitForUi sets the titles and turns debug logging on,
 * Clone copies the state, and LoggingUiAsStr renders it as text.
 */
using System.Text;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using Diag.Lib;
using Diag.Collect.LogProd;

namespace Diag.Collect.Products.Win.Pe.Console.LogUi
{

    public class SpeConsoleUiState : LoggingUiState
    {
        public override bool IsLoggingEnabled => CheckIfLogging();


        private bool _isDebugLogging;
        [Reactive]
        public bool IsDebugLogging { get => _isDebugLogging; set => this.RaiseAndSetIfChanged(ref _isDebugLogging, value); }


        /// <summary>
        /// Returns the same instance so the call can be chained after construction.
        /// </summary>
        public SpeConsoleUiState InitForUi(string componentTitle, string componentShortname)
        {
            ComponentTitle = componentTitle;
            ComponentShortname = componentShortname;

            IsDebugLogging = true;

            return this;

        }

        /// <summary>
        /// Copies the titles, IsSilentUi and IsDebugLogging; any other base state keeps its default
        /// in the copy.
        /// </summary>
        public SpeConsoleUiState Clone()
        {
            return new SpeConsoleUiState
            {
                ComponentTitle = ComponentTitle,
                ComponentShortname = ComponentShortname,
                IsSilentUi = IsSilentUi,


                IsDebugLogging = IsDebugLogging
            };
        }

        private bool CheckIfLogging()
        {
            return IsDebugLogging;
        }


        public override string LoggingUiAsStr => GetAsString();

        /// <summary>
        /// After the base builder's content it adds a blank line, the heading, another blank line
        /// and "Logging is enabled" or "Logging is disabled".
        /// </summary>
        private string GetAsString()
        {
            StringBuilder stringBuilder = CreateStringBuilder();

            stringBuilder.AppendLine();

            stringBuilder.AppendLine(BreakWith("Protection Engine Console"));
            stringBuilder.AppendLine();

            string debugOption = IsDebugLogging ? "enabled" : "disabled";
            stringBuilder.AppendLine("Logging is " + debugOption);

            return stringBuilder.ToString();
        }



    }
}
