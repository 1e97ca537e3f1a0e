/*
 * Chooses a parser for a set of log files by asking each registered prototype in turn whether it
 * recognises the ViewLogFiles. The first prototype that accepts it builds a new parser bound to
 * the given UserData and ViewLogFiles. Find returns null when none match.
 */
using System.Collections.Generic;
using System.Data;
using Diag.Database;
using Diag.Script;
using static Diag.ProductName;
using Diag.Ui.CustomControls.Parser.SepAgent;

namespace Diag.Ui.CustomControls.Parser
{
    public abstract class LogFileParser : ICreateDataTable
    {
        /// <summary>
        /// Prototypes are made with the parameterless constructor, so their UserData, ViewLogFiles
        /// and ViewPath stay unset. Only IsParser and Create are called on them. Order matters
        /// because Find returns the first match.
        /// </summary>
        private static List<LogFileParser> _parsers = new List<LogFileParser>
        {
            new AvLogParser(),
            new SyLogParser()
        };

        public bool HasEncryptedColumns { get; }
        protected UserData UserData { get; }
        protected ViewLogFiles ViewLogFiles { get; }
        public string ViewPath { get; }


        /// <summary>
        /// Used only to build the prototypes in _parsers.
        /// </summary>
        protected LogFileParser()
        {
            
        }


        protected LogFileParser(UserData userData, ViewLogFiles viewLogFiles)
        {
            UserData = userData;
            ViewLogFiles = viewLogFiles;
            // viewLogFiles must not be null here, since its Path is read at construction.
            ViewPath = viewLogFiles.Path;
        }

        public abstract bool IsParser(ViewLogFiles viewLogFiles);

        /// <returns>True if log is an agent mode product log.</returns>
        protected bool IsSepAgentLog(ProductName.ProductShortName productShortName)
        {
            // SepAgent and SepBlade return true; every other short name falls through to false.
            switch (productShortName)
            {
                case ProductShortName.SepAgent:
                case ProductShortName.SepBlade:
                    return true;
            }

            return false;
        }

        public abstract DataTable CreateDataTable(string name);

        public abstract LogFileParser Create(UserData userData, ViewLogFiles viewLogFiles);

        internal static LogFileParser Find(UserData userData, ViewLogFiles viewLogFiles)
        {
            foreach (var parser in _parsers)
                if (parser.IsParser(viewLogFiles))
                    return parser.Create(userData, viewLogFiles);
            // Callers must handle null, which means no registered parser recognised the log.
            return null;
        }
    }
}
