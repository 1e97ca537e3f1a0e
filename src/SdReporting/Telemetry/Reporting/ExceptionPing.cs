/*
 * Turns an exception, or a string standing in for one, into a ping. Send fills Module from the
 * report type, then sets Error, Title, an Md5 grouping hash and the Exception text according to
 * what was supplied. It adds these as parameters and hands off to Ping.Send. Subclasses pick one
 * of the two protected constructors, so either Exception or ExceptionStr is set at construction,
 * never both.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using Diag.Lib;

namespace Diag.Telemetry.Reporting
{
    abstract class ExceptionPing : Ping
    {
        #region public

        protected ExceptionReportType ExceptionReportType { get; set; }
        protected string Source { get; set; }
        protected Exception Exception { get; set; }
        protected string ExceptionStr { get; set; }
        protected string Info { get; set; }
        protected string Title { get; set; }

        private ExceptionPing(ExceptionReportType exceptionReportType, string source, string info)
        {
            ExceptionReportType = exceptionReportType;
            Source = source;
            Info = info;
        }

        protected ExceptionPing(ExceptionReportType exceptionReportType, Exception exception, string source, string info) : this(exceptionReportType, source, info)
        {
            Exception = exception;
        }

        protected ExceptionPing(ExceptionReportType exceptionReportType, string exceptionStr, string source, string info) : this(exceptionReportType, source, info)
        {
            ExceptionStr = exceptionStr;
        }

        public override void Send(int blockFor = 0)
        {
            Module = (ExceptionReportType == ExceptionReportType.ExceptionCaught) 
                ? "Exception_Caught" 
                : "UnCaughtException";
            Source = Source.IfNullOrEmpty("No source");
            string md5SrcStr;
            if (Exception != null)
            {
                Error = Exception.GetType().Name;
                ExceptionStr = $@"HResult: {Exception.HResult}, Exception: {Exception} ";

                // For a thrown exception, the title and hash use the first stack frames read in
                // English, so the same failure hashes alike whatever the message or UI language.
                if (Exception.StackTrace != null)
                {
                    var stackTrace = GetStacktraceInEn(6);
                    // Limit(200) runs before line breaks are stripped, so the final title can be
                    // shorter than 200 characters.
                    Title = $"{Module} {Error}{stackTrace}".Limit(200).Replace("\r\n", string.Empty).Replace("\n", string.Empty);
                    md5SrcStr = Module + Error + stackTrace;
                }
                else
                {
                    // The exception was never thrown, so there is no stack trace; the full
                    // exception text stands in and is truncated in the title.
                    Title = $"{Module} {Error}{ExceptionStr}".Limit(200).Replace("\r\n", string.Empty).Replace("\n", string.Empty);
                    md5SrcStr = Module + Error + Title;
                }
            }
            else
            {
                // With no exception object, Error becomes "null" or, for a string from an
                // uncaught-exception handler, "ExceptionObject". Info is defaulted so the title
                // always has content.
                if (string.IsNullOrEmpty(ExceptionStr))
                {
                    Error = "null";
                    ExceptionStr = @"No exception information";
                    Info = Info.IfNullOrEmpty("No Information");
                    Title = $@"{ExceptionStr}. {Source}. {Info}".Limit(200);
                    md5SrcStr = Module + Source + Error + ExceptionStr;
                }
                else
                {
                    Error = @"ExceptionObject";
                    Info = Info.IfNullOrEmpty("No Information");
                    var firstLine = ExceptionStr.Split(new[] {"\n", "\r\n"}, StringSplitOptions.RemoveEmptyEntries);
                    Title = $@"{Module} {Error}{firstLine[0]}".Limit(200);
                    md5SrcStr = Module + Source + Error + ExceptionStr;
                }
            }

            ParameterList.Add(new Parameter("Exception", ExceptionStr));
            try
            {
                // If hashing throws, the ping is still sent, just without an Md5 parameter.
                ParameterList.Add(new Parameter("Md5", new SdMd5().ComputeHash(md5SrcStr)));

            }
            catch { }
            ParameterList.Add(new Parameter("Title", Title));
            ParameterList.Add(new Parameter("Source", Source));
            if (!string.IsNullOrEmpty(Info)) ParameterList.Add(new Parameter("Info", Info));
            // The blocking time is passed on to base.Send.
            base.Send(blockFor);
        }

        private string GetStacktraceInEn(int levels)
        {
            CultureInfo oldStrings = null;
            try
            {
                // StackTrace text is localized by the UI culture, so it is read under en-US and
                // the old culture is restored. On failure the full, untrimmed trace is returned.
                oldStrings = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(@"en-US");
                var st = Exception.StackTrace;
                Thread.CurrentThread.CurrentUICulture = oldStrings;
                return GetFirstXOfStackTrace(st, levels);
            }
            catch (Exception)
            {
                if (oldStrings != null)
                    Thread.CurrentThread.CurrentUICulture = oldStrings;
                return Exception.StackTrace;
            }
        }

        string GetFirstXOfStackTrace(string stackTrace, int levels)
        {
            var stLines = stackTrace.Split(new[] {"\n", "\r\n"}, StringSplitOptions.RemoveEmptyEntries);

            var r = new StringBuilder();

            int i = 0;
            foreach (var line in stLines)
            {
                r.AppendLine(line);
                if (i++ > levels) break;
            }

            return r.ToString();
        }
        #endregion
    }
}
