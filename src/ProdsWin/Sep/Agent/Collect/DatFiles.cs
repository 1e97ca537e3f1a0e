/*
 * A command that runs CollectTextFiles and then CollectDatFiles, turning cancellation into a
 * canceled result and other failures into a logged error result. Its helpers decrypt a dat file
 * into bytes and encrypt those bytes with the user database key. They write the result to the
 * temporary dat folder, archive it under FileSystem/ plus the configuration directory, and queue
 * an archive record with its group memberships. Dat names that map to an XSLT class are passed to
 * DatXlt, which loads the compiled transforms once per instance. EpCloudConnection reads the cloud
 * connection token once per process and caches it.
 */
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Collect.Win.Api;
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Seltabex.Ui.Lib;
using static Diag.SdOs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Xml.Xsl;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    public partial class DatFiles : DbWriteCmd
    {
        /// <summary>
        /// Keys are the lowercased part of a file name before its first dot, and several keys share
        /// one transform class. For example, Protection64.dat.bak gives protection64 and so
        /// SEP11_Protection_dat. Every value here appears in the DatXlt class list, which holds the
        /// transforms DatXlt loads.
        /// </summary>
        private static Dictionary<string, string> _mapDatToXslt = new Dictionary<string, string>
        {
            { "metadata", "SEP11_metadata_dat" },
            { "protection", "SEP11_Protection_dat" },
            { "protection64", "SEP11_Protection_dat" },
            { "sdi", "SEP11_Sdi_dat" },
            { "serdef", "SEP11_Serdef_dat" },
            { "cltdef", "SEP11_Serdef_dat" },
            { "server", "SEP11_Serdef_dat" },
            { "default", "SEP11_Serdef_dat" },
            { "serstate", "SEP11_SerState_dat" },
            { "sylink", "sylink_viewer" },
        };
        private static List<string> DatSearchPatterns = new List<string> { "*.dat", "*.dat.bak" };
        private static List<string> TextSearchPatterns = new List<string> { "*.dat", "*.dat.bak" };

        /// <summary>
        /// Files that do not convey file in decrypted.
        /// </summary>
        private static List<string> TextFiles = new List<string> { "country.dat" };
        /// <summary>
        /// These names are read as plain text instead of being decrypted. The keys are lowercased
        /// because IsEncrypted lowercases the name before the lookup, and only an exact name
        /// matches.
        /// </summary>
        private static readonly Dictionary<string, bool> _notEncryptedDatFileNames = new Dictionary<string, bool>
        {
            { "COUNTRY.DAT".ToLowerInvariant(), true },
        };

        /// <summary>
        /// ArchiveBytes, ArchiveFile and HtmlFile read the fields below, so they must be set before
        /// those methods run.
        /// </summary>
        private string _sepConfigDirId; //only used for data directories.
        private UserData _userDb; //only used for data direcetories.

        private int _tempDirId;     //only used for data directories. unique temporary folder for decryted and encryted files.
        private string _datTempDir; //only data directories. unique temporary folder for decryted and encryted files.
        private DatXlt _DatXlt;    //only for data directories

        private string _uniqueName;

        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting Dat Files";

        /// <summary>
        /// Chooses the archive record's encoding and format: Binary is stored as binary, while Text
        /// and Xml are stored as UTF8 with the Text or XML format.
        /// </summary>
        private enum FileType
        {
            Binary,
            Text,
            Xml,
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                CollectTextFiles(userData, message);

                return CollectDatFiles(userData, message);
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                // Other failures are logged against this command and returned as an error result
                // carrying the message.
                ex.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        private void CollectTextFiles(UserData userData, Message message)
        {
            //tada directories lack this value at times.  If they dont have it, no prboleme.  It is only for the sepdump program.  Not required.
            userData.SdMaps.TryFindValue("SepAgent.Dir.SEPCONFIGDIR", out string sepConfigDir);
        }

        private List<string> GetDatIds(UserData userData)
        {
            // The config directory comes first, then the state directory. A name missing from the
            // maps is skipped, so the result holds zero, one or two entries.
            var listSepDirs = new List<string>();
            var listConfigNames = new List<string> { "SepAgent.Dir.SEPCONFIGDIR", "SepAgent.Dir.SEPSTATEDIR" };

            foreach (var dirName in listConfigNames)
            {
                if (userData.SdMaps.TryFindValue(dirName, out string sepConfigDir))
                {
                    listSepDirs.Add(sepConfigDir);
                }
            }
            return listSepDirs;
        }

        /// <summary>
        /// Writes bytes to a file in the same diretory as the DatFiles and returns a file name which archrives the original file path.
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="file"></param>
        /// <param name="sepConfigDir"></param>
        /// <returns>the file which archives the original file path.</returns>
        private string ArchiveBytes(byte[] bytes, string file, FileType fileType, PlatformId platformId, string sepConfigDir)
        {
            //file is encrypted only when the database is encrypted
            var fileBytes = _userDb.EncryptionKey.EncryptAsBytes(bytes);
            // Only the file name is kept, and the encrypted copy is written into _datTempDir under
            // that name before it is archived.
            string fileOnly = Path.GetFileName(file);

            //save the bytes in the work dir as a plain text file.  DatFileTemp
            string dataFile = Path.Combine(_datTempDir, fileOnly);
            File.WriteAllBytes(dataFile, fileBytes);//dataFile is encryted.

            return ArchiveFile(dataFile, fileType, platformId, sepConfigDir);
        }

        /// <summary>
        /// Archives files and returns a destination file name which has the original fileName in the archive's internal file system.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="sepConfigDir"></param>
        /// <returns></returns>
        private string ArchiveFile(string file, FileType fileType, PlatformId platformId, string sepConfigDir)
        {
            // The copy is placed under FileSystem/ plus the configuration directory and written to
            // the user database's Sdz3 archive.
            var archive = new ArchiveFile(file, ProductShortName, "FileSystem/" + sepConfigDir, true);
            _userDb.Sdz3File.Write(archive, this);

            var fileOnly = Path.GetFileName(file);
            string dbTypePath = Path.Combine(sepConfigDir, fileOnly);

            // Id hashes the path inside the archive, while DatabaseTypeId hashes the configuration
            // directory joined with the file name, both for the given platform. The record is
            // always marked encrypted, and the DatabaseTypeId is what this method returns.
            var archiveCache = new SdArchiveCache
            {
                Id = archive.PathInArchive.Sha256OsId(platformId),
                ArchivePath = archive.PathInArchive,
                DatabaseTypeStr = SdArchiveDatabaseType.FileSystem.ToString(),
                DatabaseTypeId = dbTypePath.Sha256OsId(platformId),
                DirId = _sepConfigDirId,
                EncodingTypeStr = fileType == FileType.Binary ? SdArchiveEncoding.Binary.ToString() : SdArchiveEncoding.UTF8.ToString(),
                FormatTypeStr = fileType switch
                {
                    FileType.Binary => SdArchiveEncoding.Binary.ToString(),
                    FileType.Text => SdArchiveFormat.Text.ToString(),
                    FileType.Xml => SdArchiveFormat.XML.ToString(),
                    _ => SdArchiveFormat.Text.ToString()
                },
                IsEncrypted = true,
                Path = sepConfigDir,
                Name = fileOnly,
                Extension = Path.GetExtension(file),
                ProductShortNameStr = ProductName.ProductShortName.SepAgent.ToString(),
                FamilyShortNameStr = FamilyName.FamilyShortName.Sep.ToString(),
                Source = _uniqueName
            };

            // Every archived file joins the DatFile and ConfigFiles groups, and non-binary files
            // also join TextFiles.
            EnqueueGroup($"{EpAgent.ShortNameStr}.DatFile",      archiveCache.Id);
            EnqueueGroup($"{EpAgent.ShortNameStr}.ConfigFiles",  archiveCache.Id);

            if (fileType != FileType.Binary)
            {
                EnqueueGroup($"{EpAgent.ShortNameStr}.TextFiles", archiveCache.Id);
            }

            var dbType = archiveCache.DatabaseTypeId;
            this.Enqueue(archiveCache);
            return dbType;
        }

        /// <summary>
        /// Queues one membership record linking a group name to an archive Id, so a file in three
        /// groups produces three records.
        /// </summary>
        private void EnqueueGroup(string name, string archiveId)
        {
            var archiveGroupCache = new SdArchiveGroupCache
            {
                GroupName = name,
                SdArchiveId = archiveId
            };
            this.Enqueue(archiveGroupCache);
        }

        /// <summary>
        /// returns true for dat file names that have transforms/
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool IsHtmlFile(string file)
        {
            // Uses the same key rule as _mapDatToXslt: sylink.dat gives sylink, which has a
            // transform, so the file counts as HTML.
            var result = Path.GetFileName(file).Split('.')[0].ToLowerInvariant();
            return _mapDatToXslt.TryGetValue(result, out _);
        }

        private bool IsTextFile(string file)
        {
            var fileName = Path.GetFileName(file).ToLowerInvariant();
            return TextFiles.Contains(fileName);
        }

        private void HtmlFile(string file, string databaseTypeId, byte[] fileBytes, PlatformId platformId)
        {
            var datFile = Path.GetFileName(file).Split('.')[0].ToLowerInvariant();
            // Names without a transform are skipped silently. Otherwise the transform class name
            // is passed to DatXlt together with the given bytes.
            if (!_mapDatToXslt.TryGetValue(datFile, out string xlt))
            {
                return;
            }
            _DatXlt.AddHtml(this, file, databaseTypeId, xlt, fileBytes, platformId);
        }

        private static byte[] DecryptDatFile(string file)
        {
            byte[] fileBytes;

            try
            {
                // Uses two calls: the first, with no buffer and size 0, returns the size needed.
                if (IsEncrypted(file))
                {
                    var size = DecryptDatFile(file, null, 0);
                    // A size of -1 replaces the content with the DecryptDllNotSigned text. Any
                    // other negative size makes the array allocation throw, and the catch below
                    // turns that into message text.
                    if (size == -1)
                    {
                        return System.Text.Encoding.UTF8.GetBytes(DecryptDllNotSigned);
                    }

                    var buffer = new byte[size];
                    size = DecryptDatFile(file, buffer, buffer.Length);
                    // A positive result keeps the whole buffer sized by the first call, and zero
                    // or less gives an empty array.
                    fileBytes = (size > 0) ? buffer : Array.Empty<byte>();
                }
                else
                {
                    // Exempt files are read as text and re-encoded as UTF8, so both branches
                    // produce bytes.
                    var text = File.ReadAllText(file);
                    fileBytes = System.Text.Encoding.UTF8.GetBytes(text);
                }
            }
            catch (Exception ex)
            {
                // Errors become readable bytes naming the file, so callers get content to archive
                // rather than an exception.
                fileBytes = System.Text.Encoding.UTF8.GetBytes($"Exception {ex.Message} decrypting file: {file}");
            }

            return fileBytes;
        }

        private static bool IsEncrypted(string file)
        {
            var name = Path.GetFileName(file).ToLowerInvariant();
            return !_notEncryptedDatFileNames.ContainsKey(name);
        }

        /// <summary>
        /// Wraps StLibC.Current.DecryptSepDatFile. Passing null and 0 acts as a size query, and the
        /// return value is treated as a byte count or -1.
        /// </summary>
        private static int DecryptDatFile(string fileName, byte[] outData, int maxSize)
        {
            return StLibC.Current.DecryptSepDatFile(fileName, outData, maxSize);
        }

        public const string DecryptDllNotSigned = "Decryption is not signed";
    }

    internal partial class DatXlt
    {
        readonly UserData _userDb;
        readonly string _sepConfigDir;
        readonly string _sepConfigDirId;
        /// <summary>
        /// The keys are case-insensitive, so class names from _mapDatToXslt match however they are
        /// cased.
        /// </summary>
        readonly Dictionary<string, XslCompiledTransform> _transforms = new Dictionary<string, XslCompiledTransform>(StringComparer.OrdinalIgnoreCase);
        static readonly List<string> _xltClasses = new List<string>
        {
            "SEP11_metadata_dat",
            "SEP11_Protection_dat",
            "SEP11_Sdi_dat",
            "SEP11_Serdef_dat",
            "SEP11_SerState_dat",
            "sylink_viewer"
        };
        readonly DatFiles _datFiles;
        string _uniqueName;

        internal DatXlt(UserData userData, string sepConfigDir, string sepConfigDirId, DatFiles datFiles, string uniqueName)
        {
            _userDb = userData;
            _sepConfigDir = sepConfigDir;
            _sepConfigDirId = sepConfigDirId;
            _datFiles = datFiles;
            _uniqueName = uniqueName;  //only used by lib for AddHtml.
            // Each class name is loaded as a type from the EpClientTransforms assembly, matched
            // case-insensitively and without throwing when absent. A missing type gives null,
            // which Load rejects, so the constructor fails; a duplicate name would also throw on
            // Add.
            foreach (var xltClass in _xltClasses)
            {
                var xlt = new XslCompiledTransform();
                xlt.Load(Assembly.Load(@"EpClientTransforms").GetType(xltClass, false, true));
                _transforms.Add(xltClass, xlt);
            }
        }

        void ParseSerDefDatInfo(System.Xml.XmlDocument doc)
        {
            //<EnableAutoLocationSwitching type = "System::String">1</EnableAutoLocationSwitching>
            string Value = "0";
            // The value defaults to 0 when the node is missing, has no children or the lookup
            // throws, and the records below are queued even then.
            try
            {
                System.Xml.XmlNode node = doc.SelectSingleNode(@"/TridentConfig/Profile/EnableAutoLocationSwitching");
                if (node != null && node.HasChildNodes)
                {
                    Value = node.ChildNodes[0].Value;
                }
            }
            catch {}
            string Name = "EnableAutoLocationSwitching";
            var cache = SdVarCache.Create(ProductName.ProductShortName.SepAgent, Name, Value, new ObjectName());
            _datFiles.Enqueue(cache);

            // Only the exact text 1 shows as Enabled, so 0, an empty value or any other text shows
            // as Disabled.
            string strValue = Value == "1" ? "Enabled" : "Disabled";
            cache = SdVarCache.Create(ProductName.ProductShortName.SepAgent, Name + "Str", strValue, new ObjectName());
            _datFiles.Enqueue(cache);
        }
    }

    internal class EpCloudConnection
    {
        /// <summary>
        /// A process-wide cache filled by the first TryGet. An instance with no token is cached
        /// too, so later calls return false without reading again.
        /// </summary>
        private static EpCloudConnection? _current;
        static readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();

        /// <summary>
        /// The URL is kept only inside a secure string, and the getter returns an empty string when
        /// none was set.
        /// </summary>
        ISecureString? _bootstrapUrl;   //SdSecureString

        [System.Text.Json.Serialization.JsonPropertyName("bootstrap_url")]
        internal string BootstrapUrl
        {
            get => _bootstrapUrl?.GetStringInsecure() ?? string.Empty;
            set => _bootstrapUrl = new SdSecureString(value);
        }

        internal bool IsValid { get; private set; }
        /// <summary>
        /// Builds a new Uri on every access; with no URL, the empty string makes the Uri
        /// constructor throw.
        /// </summary>
        internal Uri BootstrapUri => new Uri(this.BootstrapUrl);

        internal static bool TryGet(out EpCloudConnection connection)
        {
            // The upgradeable read lock returns a ready instance at once and is upgraded to a
            // write lock only to create one. The null check is repeated once the write lock is
            // held.
            _lock.EnterUpgradeableReadLock();
            try
            {
                if (_current != null)
                {
                    connection = _current;
                    return _current.IsValid;
                }

                _lock.EnterWriteLock();
                try
                {
                    if (_current != null)
                    {
                        connection = _current;
                        return _current.IsValid;
                    }

                    // An empty token produces a default instance with IsValid false. A non-empty
                    // token is deserialised, using the bootstrap_url key, and marked valid as soon
                    // as deserialisation returns.
                    var jsonString = GetCcValue("Token");
                    if (jsonString.IsNullOrEmpty())
                    {
                        _current = new EpCloudConnection();
                    }
                    else
                    {
                        _current = Json.FromJsonString<EpCloudConnection>(jsonString);
                        _current.IsValid = true;
                    }
                }
                finally
                {
                    _lock.ExitWriteLock();
                }

                connection = _current;
                return _current.IsValid;
            }
            finally
            {
                _lock.ExitUpgradeableReadLock();
            }
        }
        private static string GetCcValue(string name)
        {
            // Reads the named string value under SEP\CloudConnection. A null or error result
            // becomes empty, which TryGet treats as no token.
            var cc = SepLib.GetCcValue(@"SEP\CloudConnection", name, CcDtoHelper.CcValueType.String);
            if (cc == null || cc.IsError)
            {
                return string.Empty;
            }
            return cc.ValueStr;
        }
    }
}
