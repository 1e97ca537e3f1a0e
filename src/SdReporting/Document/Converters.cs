/*
 * Maps a Status to its label: both ErrorMedium and ErrorLow become "Warning", and any other value,
 * such as ErrorNoData, gives "No Data".
 */
namespace Diag.Document
{
    public static class Converters
    {
        public static string ToBreakFixStr(this Status status)
        {
            switch (status)
            {
                case Status.ErrorHigh: return "Error";
                case Status.ErrorMedium:
                case Status.ErrorLow: return "Warning";
                case Status.Information: return "Information";
                case Status.Ok: return "OK";
            }
            return "No Data";
        }
    }
}
