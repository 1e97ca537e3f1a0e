/*
 * Writes diagnostic lines to a log file in the temp folder, but only when the command line holds
 * both "sd-log" and either "cert" or "sfx", compared in lower case. The static constructor scans
 * the arguments once, picks up an optional file id and logs it. IsWrite creates the file lazily on
 * first use and appends each message with a timestamp and a blank line. Every failure is swallowed
 * and reported as false, so logging never stops the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Diag.Lib
{
    internal static class CertLogger
    {
        /// <summary>
        /// Fixed once by the static constructor; while false, IsWrite returns false at once.
        /// </summary>
        private static bool _isLogging;
        /// <summary>
        /// Stays null when no "vallevan" argument has a later backslash; CreateLogFile then falls
        /// back to the process id.
        /// </summary>
        internal static string _pidStr = null;

        static CertLogger()
        {
            string[] args = Environment.GetCommandLineArgs();
            bool logOn = false;
            bool certOn = false;

            foreach ( var arg in args )
            {
                string tmp = arg.ToLower();
                // An argument holding "vallevan" supplies the log file id: the text between "vallevan"
                // and the next backslash, for example "c:\\vallevan123\\x" gives "123".
                if ( tmp.Contains( "vallevan" ) )
                {
                    int pos0 = tmp.IndexOf( "vallevan", StringComparison.InvariantCulture );
                    if ( pos0 != -1 )
                    {
                        int pos1 = tmp.IndexOf( '\\', pos0 );
                        if ( pos1 != -1 )
                        {
                            _pidStr = tmp.Substring( pos0, pos1 - pos0 ).Replace( "vallevan", String.Empty );
                        }
                    }
                    continue;
                }

                switch ( tmp )
                {
                    case "sd-log": logOn = true; break;
                    case "cert":
                    case "sfx": certOn = true; break;
                }
            }
            // Both flags are required; for example "sd-log" alone leaves logging off.
            _isLogging = (logOn && certOn);

            IsWrite( "Using Pid: " + _pidStr );
        }


        internal static bool IsWrite( string message )
        {
            if ( !_isLogging )
                return false;

            // Creation is retried on each call until it succeeds, such as while the temp path is
            // empty.
            if ( !_isCreated )
                CreateLogFile();

            if ( !_isCreated )
                return false;

            try
            {
                using ( StreamWriter w = File.AppendText( _logfile ) )
                    Log( message, w );
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static bool _isCreated;
        private static string _logfile;
        private static void CreateLogFile()
        {
            _isCreated = false;

            string tempFolder = Path.GetTempPath();
            if ( String.IsNullOrEmpty( tempFolder ) )
                return;

            // For example with no id and process id 4321, the file is DalreLin.4321.log in the
            // temp folder.
            string pid = String.IsNullOrEmpty( _pidStr ) ? Process.GetCurrentProcess().Id.ToString() : _pidStr;
            _logfile = Path.Combine( tempFolder, "DalreLin." + pid + ".log" );

            // Set before the version line is written, because that write goes back through
            // IsWrite, which would otherwise call CreateLogFile again and recurse.
            _isCreated = true;

            try
            {
                IsWrite( String.Format( "DalreLin Cert logging version: {0}", Assembly.GetExecutingAssembly().GetName().Version ) );
            }
            catch
            {
                IsWrite( "DalreLin Cert logging version:  Unknown" );
            }
        }

        private static void Log( string logMessage, TextWriter writer )
        {
            try
            {
                string now = DateTime.Now.ToString( "MM/dd/yyyy HH:mm:ss" );
                writer.WriteLine( now + "  " + logMessage );
                writer.WriteLine( "" ); // add newline
            }
            catch // no step on errors when logging.
            {
            }
        }
    }
}
