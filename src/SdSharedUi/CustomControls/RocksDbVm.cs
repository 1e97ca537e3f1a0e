/*
 * View model that shows the log stored in one RocksDB directory held in an archive.
 * CreateDataTable maps the view's directory and picks a parser by the directory's lowercased name.
 * ExtractRocksDbFiles unpacks that directory's archive entries into a temp folder, and the parser
 * reads the database there into its Time and Message table. The SdDataGridVm made in the
 * constructor is given this object and is disposed with it.
 */
using Seltabex.Ui.CustomControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reactive.Disposables;
using Diag.Archive;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Diag.Ui.CustomControls;
using ReactiveUI.Fody.Helpers;
using Realms;
using RocksDbSharp;

// ReSharper disable InconsistentNaming

namespace Diag.Ui.CustomControls
{
    public class RocksDbVm : ViewModel, IDisposable, ICreateDataTable
    {
        private bool _disposed = false;
        private UserData _userData;
        private ViewRocksDb _viewRocksDb;

        /// <summary>
        /// Keys are lowercased directory names. Each parser instance is shared by every RocksDbVm.
        /// </summary>
        private static Dictionary<string, ParseRocksDb> _formatRocksDbs = new Dictionary<string, ParseRocksDb>
        {
            { "eap", new ParseEapLog() },
            { "securitylog", new ParseSecurityLog() },
            { "sep_blade_hardening", new ParseAppHardeningLog() },
            { "sea_tamper_protection_blade_log", new ParseTamperProtectionLog() },
            { "wsslog", new ParseWssLog() },
            { "netcompliancelog", new ParseNetComplianceLog() },
            { "dspm_blade_plugin_log", new ParseDspmLog() },
        };

        public string ViewPath { get; }
        public bool HasEncryptedColumns => false;

        [Reactive] public SdDataGridVm SdDataGridVm { get; set; }

        public RocksDbVm(UserData userData, ViewRocksDb viewRocksDb)
        {
            _userData = userData;
            _viewRocksDb = viewRocksDb;

            SdDataGridVm = new SdDataGridVm(this);
        }

        public DataTable CreateDataTable(string name)
        {
            var path1 = FromSdMap.GetMappedPath(_viewRocksDb.Dir);
            // A mapped directory whose last segment is WssLog gives the key wsslog.
            var filename = Path.GetFileName(path1).ToLowerInvariant();
            if (!_formatRocksDbs.TryGetValue(filename, out var parseRocksDb))
            {
                // An unknown directory name gives an empty table with no columns.
                return new DataTable(name);
            }

            var dt = parseRocksDb.CreateDataTable(name);

            var path2 = ExtractRocksDbFiles(path1);
            // When extraction failed, the table keeps its columns but has no rows.
            if (path2.IsNullOrEmpty())
            {
                return dt;
            }

            parseRocksDb.Read(path2, dt);

            return dt;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {

        }

        private string ExtractRocksDbFiles(string dir)
        {
            try
            {
                IDbReader dbReader;
                // Files are unpacked into a folder under ArchiveDir named from NextTempDirId.
                var dirId1 = Sdz3FileDir.NextTempDirId;
                var destDir = Path.Combine(_userData.ArchiveDir, dirId1.ToString());
                Directory.CreateDirectory(destDir);

                using (dbReader = _userData.DbFile.GetDbReader())
                {
                    // Archive records are matched on a directory id that Sha256OsId derives from
                    // the directory and the platform id.
                    var dirId2 = dir.Sha256OsId(_userData.DbConfig.PlatformId);

                    foreach (var sdArchive in dbReader.All<SdArchive>().Filter("DirId == $0", dirId2))
                    {
                        // Zero-size entries are created directly as empty files instead of being
                        // read from the archive.
                        if (sdArchive.FsFileSize == 0)
                        {
                            File.Create(Path.Combine(destDir, sdArchive.Name)).Close();
                            continue;
                        }

                        _userData.ArchiveReader.Read(sdArchive.ArchivePath, destDir, false);
                    }

                    // Returned even when no records matched, which leaves an empty folder.
                    return destDir;
                }
            }
            catch (Exception e)
            {
                // Any failure, including creating the folder, gives null, which CreateDataTable
                // treats as nothing to read.
                return null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }


        /// <summary>
        /// The flag makes disposal of the grid view model happen once; later calls return early.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) {
                return;
            }

            // Dispose
            if (disposing) {
                SdDataGridVm?.Dispose();
            }

            _disposed = true;
        }
    }
}
