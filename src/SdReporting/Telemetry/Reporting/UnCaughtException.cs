/*
 * Ping for unhandled exceptions, sent with Module "UnCaughtException". The object overload takes a
 * payload that is not typed as Exception and stores its ToString(), which ExceptionPing reports as
 * "ExceptionObject".
 */
using System;

namespace Diag.Telemetry.Reporting
{
    using ExceptionReportType = Telemetry.ExceptionReportType;
    
    class UnCaughtException : ExceptionPing
    {
        public UnCaughtException(Exception exception, string handlerName)
            : base(ExceptionReportType.UncaughtException, exception, handlerName, null)
        {
        }

        public UnCaughtException(object exception, string handlerName)
            :base(ExceptionReportType.UncaughtException, exception.ToString(), handlerName, null)
        {
        }
    }
}
