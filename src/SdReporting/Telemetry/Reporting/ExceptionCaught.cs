/*
 * Ping for exceptions the program caught and reports, sent with Module "Exception_Caught". The
 * overloads accept the source as a string or as an ObjectName, turned into text with ToString,
 * plus optional extra info.
 */
using System;
using Diag.Lib;

namespace Diag.Telemetry.Reporting
{
    using ExceptionReportType = Telemetry.ExceptionReportType;
    
    class ExceptionCaught : ExceptionPing
    {
        public ExceptionCaught(string source, Exception ex, string info = null)
            : base(ExceptionReportType.ExceptionCaught, ex, source, info)
        {
        }

        public ExceptionCaught(ObjectName source, Exception ex)
            :base(ExceptionReportType.ExceptionCaught, ex, source.ToString(), null)
        {
        }

        public ExceptionCaught(ObjectName source, Exception ex, string info)
            : base(ExceptionReportType.ExceptionCaught, ex, source.ToString(), info)
        {
        }
    }
}
