/*
 * Log-files view described by product, log type, subtype and a list of sources; with no
 * constructor of its own, ViewType keeps its default.
 */
using Diag.Database.Models.DalreLin;
using System.Collections.Generic;

namespace Diag.Script
{
    public class ViewLogFiles : View
    {
        public ProductName.ProductShortName ProductShortName { get; set; }
        public string LogType    { get; set; }
        public string SubLogType { get; set; }
        public List<LogFileSource> Sources { get; set; } = new List<LogFileSource>();
    }
}
