/*
 * Finds RocksDb databases under every path that FromSdMap expands BaseDir into, and archives their
 * files. OnExecute first builds the archive helper and the text and binary ArchiveDbInfo targets,
 * which later steps read, so that order is required. CollectRocksDbDirs walks the tree depth-first
 * and treats any directory holding a CURRENT file as a database. CollectRocksDbFiles queues a log
 * view for known database names, sorts the files into groups and hands them to
 * ArchiveRocksDbFiles. That method picks the text or binary target by file name prefix.
 */
using System;
using System.Linq;
using Diag.Collect.Win.Lib;
using System.Collections.Generic;
using Diag.Script;
using Diag.Lib;
using Diag.Database.Models.DalreLin;
using System.IO;
using Diag.Collect.Scripts;
using static Diag.FamilyName;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Sea.Collect
{
    // Collects the RocksDbs
    // $Collect Sea.RocksDbs
    public class RocksDbs : Diag.Script.DbWriteCmd
    {
        public override string NameSpace
        {
            get { return new ObjectName().Namespace; }
        }

        public override Unique Unique
        {
            get { return Unique.Execute; }
        }

        /// <summary>
        /// Passed through FromSdMap before use, and each string it yields is walked separately; if
        /// it yields none, the run still ends Ok with nothing collected.
        /// </summary>
        public string BaseDir { get; set; }

        protected override string InitialTitle
        {
            get
            {
                return "Collecting Enterprise Agent RocksDb files";
            }
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            { 
                // Set the DbWrite infos
                _archiveFileForDbWriteCmd = new ArchiveFileForDbWriteCmd(this, userData);
                // Must run before any directory walk because ArchiveRocksDbFiles reads _textFiles
                // and _binaryFiles; both are rebuilt on every execution.
                SetArchiveDbInfos();

                foreach (string expanded in new FromSdMap().From(BaseDir))
                {
                    CollectRocksDbDirs(userData, message, expanded);
                }
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as Canceled and is not logged as an error.
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                // Any other exception ends the whole run, such as a failure while enumerating a
                // directory. It is logged to the database and its message becomes the Error
                // result.
                ex.LogDatabase(this);
                return CmdResult.Error(ex.Message, true);
            }
        }

        private void SetArchiveDbInfos()
        {
            // Both targets start with empty groups and views and differ only in archive format:
            // Text7 for files IsTextFile accepts, Bin for all others.
            _textFiles = new ArchiveDbInfo
            {
                SdArchiveFormat = SdArchiveFormat.Text7,
                Groups = new List<string>(),
                Views = new List<ViewArchiveFiles>(),
                FamilyShortName = FamilyShortName,
                ProductShortName = ProductShortName,

            };

            _binaryFiles = new ArchiveDbInfo
            {
                SdArchiveFormat = SdArchiveFormat.Bin,
                Groups = new List<string>(),
                Views = new List<ViewArchiveFiles>(),
                FamilyShortName = FamilyShortName,
                ProductShortName = ProductShortName,
            };
        }

        /// <summary>
        /// A subdirectory with a CURRENT file is a database and is not descended into, while any
        /// other subdirectory is searched recursively. The starting directory itself is never
        /// checked for CURRENT. A path that does not exist is ignored without error.
        /// </summary>
        private void CollectRocksDbDirs(UserData userData, Message message, string dir)
        {
            if (!Directory.Exists(dir))
            {
                return;
            }

            IEnumerable<string> rocksDbDirs = Directory.EnumerateDirectories(dir);
            foreach (string rocksDbDir in rocksDbDirs)
            {
                string currentFile = Path.Combine(rocksDbDir, "CURRENT");
                if (File.Exists(currentFile))
                {
                    // rocksDb dir found
                    CollectRocksDbFiles(rocksDbDir, message, userData);
                }
                else
                {
                    CollectRocksDbDirs(userData, message, rocksDbDir);
                }
            }
        }

        /// <summary>
        /// userData arrives here as the ISdFile. Every file except one named exactly LOCK is
        /// archived in three passes: CURRENT first, then MANIFEST- files, then everything else,
        /// each pass newest first.
        /// </summary>
        private void CollectRocksDbFiles(string rocksDir, Message message, ISdFile sdFile)
        {
            AddKnownLogView(rocksDir);
            List<FileInfo> otherFiles = new List<FileInfo>();
            List<FileInfo> currentFile = new List<FileInfo>();
            List<FileInfo> manifestFiles = new List<FileInfo>();

            IEnumerable<string> rocksDbFiles = Directory.EnumerateFiles(rocksDir);
            foreach (string rocksDbFile in rocksDbFiles)
            {
                string filename = Path.GetFileName(rocksDbFile);
                if (IsFileCollected(filename))
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(rocksDbFile);
                        if(filename.Equals("current", StringComparison.OrdinalIgnoreCase))
                        {
                            currentFile.Add(fileInfo);
                        }
                        else if(filename.StartsWith("manifest-", StringComparison.OrdinalIgnoreCase))
                        {
                            manifestFiles.Add(fileInfo);
                        }
                        else
                        {
                            otherFiles.Add(fileInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A file whose FileInfo cannot be built is logged to both the log file and
                        // the database and left out, and the rest of the directory is still
                        // processed.
                        LogFile.Current.Write(ex);
                        ex.LogDatabase(this);
                    }
                }
            }

            ArchiveRocksDbFiles(currentFile, sdFile);
            ArchiveRocksDbFiles(manifestFiles, sdFile);
            ArchiveRocksDbFiles(otherFiles, sdFile);
        }

        private void AddKnownLogView(string rocksDir)
        {
            string name = Path.GetFileName(rocksDir);
            // The lookup uses the lowercased name, so a directory SecurityLog matches securitylog
            // and queues a view at Applications\Endpoint Security Agent\Logs\Security over
            // %Esa.Dir.RocksDbsLogger%\SecurityLog, keeping the original casing in the path.
            // Unlisted names queue no view, but their files are still archived.
            if (!_mapRocksDbDirToView.TryGetValue(name.ToLowerInvariant(), out var view)) { return; }
            
            string path = "%Esa.Dir.RocksDbsLogger%\\" + name;
            ViewRocksDb viewRocksDb = new ViewRocksDb("Applications\\Endpoint Security Agent\\Logs\\" + view, path);
            SdViewCache sdView = viewRocksDb.AsSdView();
            Enqueue(sdView);
        }

        private void ArchiveRocksDbFiles(List<FileInfo> fileInfos, ISdFile sdFile)
        {
            // Within one group, files go out by descending LastWriteTime, so an .sst file written
            // later is archived before one written earlier.
            IOrderedEnumerable<FileInfo> fileInfosOrderedByDate = fileInfos.OrderByDescending(p => p.LastWriteTime);

            foreach (FileInfo fileInfo in fileInfosOrderedByDate)
            {
                if (IsTextFile(fileInfo.Name))
                {
                    _archiveFileForDbWriteCmd.ArchiveFile(fileInfo.FullName, _textFiles, sdFile, ProductShortName, true);
                }
                else
                {
                    _archiveFileForDbWriteCmd.ArchiveFile(fileInfo.FullName, _binaryFiles, sdFile, ProductShortName, true);
                }
            }
        }

        private bool IsFileCollected(string filename)
        {
            // The comparison is exact and case-sensitive, so only a file named LOCK in capitals is
            // skipped.
            if(filename == "LOCK")
            {
                return false;
            }

            return true;
        }

        private bool IsTextFile(string filename)
        {
            // This is a prefix match that ignores case. LOG.old.1 and OPTIONS-000005 count as
            // text, while MANIFEST-000004 and 000010.sst go to the binary target.
            foreach (string textFile in _rocksDbTextFiles)
            {
                if (filename.StartsWith(textFile, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static readonly List<string> _rocksDbTextFiles = new List<string>
        {
            "CURRENT",
            "IDENTITY",
            "LOG",
            "OPTIONS"
        };

        // Map from RocksDb dir to a view
        private static readonly Dictionary<string, string> _mapRocksDbDirToView = new Dictionary<string, string>
        {
            { "eap", "System"},
            { "securitylog", "Security"},
            { "sep_blade_hardening", "Application Hardening"},
            { "sea_tamper_protection_blade_log", "Tamper Protection"},
            { "wsslog", "Cloud SWG Diagnostic"},
            { "netcompliancelog", "Network Compliance" },
            { "dspm_blade_plugin_log", "Data Security"},
        };

        /// <summary>
        /// Assigned by SetArchiveDbInfos at the start of each execution and read only while
        /// archiving.
        /// </summary>
        private ArchiveDbInfo _textFiles;
        private ArchiveDbInfo _binaryFiles;
        private ArchiveFileForDbWriteCmd _archiveFileForDbWriteCmd;
    }
}
