/*
 * Base for entries written into an .sdz3 package. Compress prepares the data, then Add writes it
 * through OnAdd and finishes with Completed.
 */
using Diag.Archive;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;
using System;
using System.IO.Packaging;

namespace Diag
{
    public abstract class ArchiveItem : IArchiveItem
    {
        public virtual string PathInArchive { get; }

        public ProductName.ProductShortName ProductShortName { get; set; }

        public bool IsCompressed { get; set; }

        protected bool IsCompressedError { get; set; }

        /// <summary>
        /// Backslashes become forward slashes, e.g. "Logs\Run" becomes "Logs/Run".
        /// </summary>
        protected ArchiveItem(string pathInArchive) => PathInArchive = pathInArchive.Replace('\\', '/');

        public void Add(Package zipFile, IDbQueue dbQueue, SdOs.PlatformId platformId)
        {
            /// process is terminating from timeout.
            if (ScanError.IsError)
                return;

            OnAdd(zipFile, dbQueue, platformId);

            /// process is terminating from timeout.
            if (ScanError.IsError)
                return;
            // Runs only if ScanError.IsError is still false after OnAdd, so cleanup such as
            // temp-file deletion is skipped once an error is flagged.
            Completed();
        }

        protected abstract void OnAdd(Package zipFile, IDbQueue dbQueue, SdOs.PlatformId platformId);

        public abstract void Completed();

        public abstract bool Compress(Sdz3FileDir sdz3FileDir, IDbQueue dbQueue);

    }
}
