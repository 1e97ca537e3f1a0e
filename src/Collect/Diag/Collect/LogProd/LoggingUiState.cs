/*
 * Base type for the logging UI option state of one component. It exposes whether logging is
 * enabled and a text summary that subclasses produce.
 */
using System.Text;
using ReactiveUI;

namespace Diag.Collect.LogProd;

public abstract class LoggingUiState : ReactiveObject
{
    public bool IsSilentUi { get; set; } = false;
    public string ComponentTitle { get; set; } = null!;
    public string? ComponentShortname { get; set; }

    public abstract bool IsLoggingEnabled { get; }
    public abstract string LoggingUiAsStr { get; }

    /// <summary>
    /// Starts the text summary with a header and a separator line. The header names the component
    /// as Title(Shortname) when a short name exists, or as the title alone otherwise, and gives the
    /// UI mode as Silent or GUI. Subclasses append the rest.
    /// </summary>
    protected StringBuilder CreateStringBuilder()
    {
        var uiType = IsSilentUi ? "Silent" : "GUI";

        var sb = new StringBuilder();
        var componentDescription = string.IsNullOrEmpty(ComponentShortname)
            ? ComponentTitle
            : $"{ComponentTitle}({ComponentShortname})";
        sb.AppendLine($"Logging Ui options for: {componentDescription}");
        sb.AppendLine();
        sb.AppendLine($"UI Mode: {uiType}");
        sb.AppendLine();

        sb.AppendLine(BreakWith(string.Empty));
        return sb;
    }

    protected string BreakWith(string value)
    {
        return $"============ {value}";
    }
}
