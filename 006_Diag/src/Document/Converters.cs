namespace Diag.Document
{
    public static class Converters
    {
        public static string ToBreakFixStr(this Status status)
        {
            switch (status)
            {
                case Status.Error: return "Error";
                case Status.Severe:
                case Status.Warning: return "Warning";
                case Status.Information: return "Information";
                case Status.OK: return "OK";
            }
            return "No Data";
        }
    }
}
