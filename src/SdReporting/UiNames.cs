/*
 * Holds constant display names for the two user-facing tools.
 */
namespace Diag;

public sealed class UiNames
{
    public const string DalreLin = "Alvovio Diagnostic Tool";
    public const string DalreLinAnalyzer = "Alvovio Diagnostic Analyzer";
}
