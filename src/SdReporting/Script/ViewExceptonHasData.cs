/*
 * Wraps an exception as a view at a given path. There are two forms, and the only difference
 * between them is the view type: ExceptionHasData or ExceptionNoData. The extension methods let
 * callers write e.ViewHasData(path) or e.ViewNoData(path). Each constructor copies the exception's
 * message at construction, so passing a null exception throws at that point.
 */
using System;
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public static class ExtensionMethods
    {
        public static ViewExceptionHasData ViewHasData(this Exception e, string viewPath) {
            return new ViewExceptionHasData(viewPath, e);
        }
        public static ViewExceptionNoData ViewNoData(this Exception e, string viewPath) {
            return new ViewExceptionNoData(viewPath, e);
        }
    }

    public class ViewExceptionHasData : View
    {

        public Exception Exception { get; set; }
        public string    Message   { get; set; }

        public ViewExceptionHasData(string path, Exception exception):base(path, SdViewType.ExceptionHasData) {
            Exception = exception;
            Message   = exception.Message;
        }
    }

    public class ViewExceptionNoData : View
    {
        public Exception Exception { get; set; }
        public string    Message   { get; set; }

        public ViewExceptionNoData(string path, Exception exception) : base(path, SdViewType.ExceptionNoData)
        {
            Exception = exception;
            Message = exception.Message;
        }
    }
}
