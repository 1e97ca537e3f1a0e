/*
 * Maps a Status value to display text. Information, Ok and Error show their own member names, the
 * other listed members get spaced or shortened wording, and anything else shows "Unknown".
 */
using static Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Lib
{
    public static class EnumsAsStr
    {
        public static string AsText(this Status status)
        {
            switch (status)
            {
                case Status.Information:
                case Status.Ok:
                case Status.Error:
                    return status.ToString();
                case Status.ErrorNoData:
                    return "No Data";
                case Status.ErrorWarning:
                    return "Warning";
                case Status.HasNotRun:
                    return "Has Not Run";
                case Status.NotApplicable:
                    return "Not Applicable";
                // Reached for integer values cast to Status that match no listed case.
                default:
                    return "Unknown";
            }
        }
    }
}
