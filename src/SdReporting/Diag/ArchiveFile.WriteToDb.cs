using System;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag
{
    public partial class ArchiveFile
    {
        /// <summary>
        /// Queues a command log record for a failure on this file. The callers write the log file
        /// themselves; isMessageOnly keeps the stack trace out of the record.
        /// </summary>
        private void WriteToDb(IDbQueue dbQueue, SdOs.PlatformId platformId, Exception exception, SdCmdLog.Enums.LogType type, string message, bool isMessageOnly)
        {
            var error = isMessageOnly ? exception.Message : exception.ToString();
            var sdCmdLog = new SdCmdLogCache
            {
                Source = nameof(ArchiveFile),
                Message = $"{message}, FileSource: {FileSource}",
                ErrorMessage = $"Error: {error}",
                ProductShortNameStr = ProductShortName.ToString(),
                Time = DateTimeOffset.Now,
                Type = type.ToString()
            };
            dbQueue?.Enqueue(sdCmdLog);
        }
    }
}
