/*
 * CmdResult carries the outcome of a script command: a Status, an optional message and a flag that
 * marks an error as a view error. The static factories build one result per Status value. Only the
 * error factories accept the view-error flag, so results from Ok, Canceled and Skipped are created
 * with it false.
 */
namespace Diag.Script
{
    public class CmdResult
    {
        public Status Status
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public bool IsViewError
        {
            get;
            set;
        }

        /// <summary>
        /// This constructor leaves all three properties at their default values.
        /// </summary>
        public CmdResult()
        {
        }

        public CmdResult(Status status, string message)
        {
            Status = status;
            Message = message;
        }

        public CmdResult(Status status, string message, bool isViewError)
            : this(status, message)
        {
            IsViewError = isViewError;
        }

        static public CmdResult Canceled(string message = null)
        {
            return new CmdResult(Status.Canceled, message);
        }

        static public CmdResult Ok(string message = null)
        {
            return new CmdResult(Status.Ok, message);
        }

        static public CmdResult Error(string message = null, bool isViewError = false)
        {
            return new CmdResult(Status.Error, message, isViewError);
        }

        /// <summary>
        /// ErrorNotEnoughInfo and the two exception variants differ from Error only in the Status
        /// they carry.
        /// </summary>
        static public CmdResult ErrorNotEnoughInfo(string message = null, bool isViewError = false)
        {
            return new CmdResult(Status.ErrorNotEnoughInfo, message, isViewError);
        }

        static public CmdResult ErrorExceptionNotReported(string message = null, bool isViewError = false)
        {
            return new CmdResult(Status.ErrorExceptionNotReported, message, isViewError);
        }

        static public CmdResult ErrorExceptionReported(string message = null, bool isViewError = false)
        {
            return new CmdResult(Status.ErrorExceptionReported, message, isViewError);
        }

        static public CmdResult Skipped(string message = null)
        {
            return new CmdResult(Status.Skipped, message);
        }
    }
}
