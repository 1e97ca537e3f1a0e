/*
 * Pairs a Status with an optional message, with one static factory per outcome so callers never
 * build the pair by hand.
 */
namespace Diag.Document
{
    public class ElementResult
    {
        public ElementResult()
        {
        }

        public ElementResult(Status status, string message)
        {
            Status = status;
            Message = message;
        }

        public Status Status { get; set; }

        public string Message { get; set; }

        public static ElementResult Canceled(string message = null) => new(Status.Canceled, message);

        public static ElementResult Ok(string message = null) => new(Status.Ok, message);

        /// <summary>
        /// Plain Error maps to Status.ErrorHigh; every factory leaves the message null unless one
        /// is given.
        /// </summary>
        public static ElementResult Error(string message = null) => new(Status.ErrorHigh, message);

        public static ElementResult ErrorNoData(string message = null) => new(Status.ErrorNoData, message);

        public static ElementResult ErrorExceptionNotReported(string message = null) =>
            new(Status.ErrorExceptionNotReported, message);

        public static ElementResult ErrorExceptionReported(string message = null) =>
            new(Status.ErrorExceptionReported, message);

        public static ElementResult Skipped(string message = null) => new(Status.Skipped, message);
    }
}
