/*
 * Represents one diagnostic data source, either an archive or a bare realm file, with the
 * database, archive and product state built from it. A write session calls CreateForWrite, which
 * sets up the database config, a temporary archive, encryption keys and DbFile. EnableQueues and
 * FlushQueues then open and flush that archive, and Save closes it, adds the database and log
 * file, and copies it to its destination. A read session calls OpenArchiveForRead, then
 * InitDbFileForRead and InitForRead, to load names, maps, products and the stored version.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using Diag.Archive;
using Diag.CmdLineCommands;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Telemetry;
using Diag.Telemetry.Reporting;
using Splat;

namespace Diag;

public class VersionFile
{
    public const string Filename = "version.json";

    public string? Version { get; set; }
    public string? Created { get; set; }
    public string? DalreLinTypeStr { get; set; }
    public string? RealmFile { get; set; }
}

public sealed class UserData : ISdFile
{
    private const string CopyFileTo = "Copied file to:";
    public const string ValleVan = "ValleVan";

    [DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    static extern int rename([MarshalAs(UnmanagedType.LPStr)] string oldpath,
        [MarshalAs(UnmanagedType.LPStr)] string newpath);

    public DbProducts DbProducts { get; set; } = new();

    public Sdz3File? Sdz3File { get; private set; }
    /// <summary>
    /// Both paths throw if PrivateTemp is unset; it comes from the temp folder given to the
    /// constructor.
    /// </summary>
    public string ArchiveDir => PrivateTemp!.ArchiveDir!;
    public ArchiveReader ArchiveReader { get; private set; } = null!;

    public DecryptionKey DecryptionKey { get; set; } = new DecryptionKey();

    public IDbConfig? DbConfig { get; set; }
    public IDbFile? DbFile { get; set; }
    public EncryptionKey? EncryptionKey { get; set; }

    public FamilyName FamilyName { get; } = new FamilyName();
    public string ExecutionDir { get; }
    public string IpcId { get; set; } = null!;
    /// <summary>
    /// Any reboot state other than NotUsed means this run resumes after a reboot, which changes how
    /// CreateForWrite sets up the database state and the encryption key.
    /// </summary>
    public bool IsReboot => RebootState != CmdLineSdReboot.StateType.NotUsed;
    public SdFileTempFolder? PrivateTemp { get; set; }

    public CmdLineSdReboot.StateType RebootState { get; }

    public SdFileType SdFileType { get; set; }
    public string Source { get; }
    public string? SourceExtracted { get; private set; }
    public bool IsSourceExtracted => !SourceExtracted.IsNullOrEmpty();
    public ProductName ProductName { get; } = new ProductName();
    public SdMaps SdMaps { get; } = new SdMaps();
    public string TraceSessionsDir => PrivateTemp!.TraceSessionsDir!;
    public Version Version { get; private set; }

    #region Methods

    public UserData(string sourceFile, TempFolder privateTempDir, string executionDir, CmdLineSdReboot.StateType rebootState)
    {
        Source = sourceFile;
        PrivateTemp = privateTempDir;
        LogFile.Current.Write("UserData ExecutionDir: " + executionDir);
        ExecutionDir = executionDir;
        RebootState = rebootState;
    }

    /// <summary>
    ///     create, when we know we are writting to this archive, before
    ///     Open is called
    /// </summary>
    /// <returns></returns>
    public UserData CreateForWrite()
    {
        SdFileType = SdFileType.ArchiveReadWrite;
        var value = Telemetry.Properties.Current.SessionId;
        LogFile.Current.Write("DalreLin Info for Telemetry SessionId: " + value);
        // Keeps the last six characters of the telemetry session id, so Substring throws if the id
        // is shorter. For a session id ending in "a1b2c3", IpcId becomes "Sda1b2c3".
        IpcId = "Sd" + value.Substring(value.Length - 6);

        var dbConfig = new DbConfig(Source, Properties.Current.DatabaseSystem!);
        DbConfig = dbConfig;

        if (!IsReboot)
        {
            // This is created in _userData.DbConfig object constructor.
            // If rebooting, then the constructor
            // is never executed. So line below is needed for rebooting.
            DbState.Write(DbConfig, IpcId);
        }

        // The temporary archive is named after the source without its extension and placed in
        // BaseDir; source "run.realm" gives "run.sdz3.tmp".
        var realmOrJsonFilename = Path.GetFileNameWithoutExtension(Source);
        var tempSdzFilename = Path.Combine(Properties.Current.BaseDir!, realmOrJsonFilename +
            ".sdz3.tmp");
        var archiveDir = new Sdz3FileDir(ArchiveDir, DbConfig.PlatformId);
        Sdz3File = new Sdz3File(tempSdzFilename, archiveDir, true);
        ArchiveReader = new ArchiveReader(Sdz3File);

        // Encryption keys are created only for non-Unix database systems and saved only on a first
        // run; after a reboot the key saved before it (RebootData.Write) is read back.
        if (!dbConfig.PlatformId.IsOsSystemUnix())
        {
            var rng = Locator.Current.GetService<ISecureString>()!;
            var encryptedKey = Locator.Current.GetService<ISecureString>()!;
            EncryptionKey = IsReboot
                ? new EncryptionKey(EncryptionKey.InitType.FromCsp, rng, encryptedKey, PrivateTemp!.RebootStateDir)
                : new EncryptionKey(rng, encryptedKey);

            if (!IsReboot)
            {
                EncryptionKey.Save(DbConfig, Sdz3File);
            }
        }

        DbFile = new DbFile
        {
            DbData = new DbData
            {
                FamilyName = FamilyName,
                ProductName = ProductName,
                SdMaps = SdMaps
            },
            DbFilename = DbConfig.DbFilename,
            IsReadOnly = DbConfig.IsReadOnly,
            PlatformId = DbConfig.PlatformId,
            SchemaVersion = DbConfig.SchemaVersion,
            TimeZoneId = DbConfig.TimeZoneId,
            TimeZoneInfo = DbConfig.TimeZoneInfo,
            IsDaylightSavingTime = DbConfig.IsDaylightSavingTime
        };

        dbConfig.InitDbFile(DbFile);

        // Returns this so the call can be chained onto the constructor.
        return this;
    }

    public void Delete(int secsForDelete = 10)
    {
        // The database behind DbConfig is deleted in both branches. The archive file is deleted
        // only when it is flagged to delete on exit, with up to secsForDelete retries one second
        // apart. Sdz3File must already exist, which a bare .realm read never creates.
        LogFile.Current.Write($"Sdz3File.IsDeletedOnExit: {Sdz3File!.IsDeletedOnExit}");
        if (Sdz3File!.IsDeletedOnExit)
        {
            Database.DbConfig.Delete(DbConfig!);
            DeleteFile(Sdz3File!.Filename, secsForDelete);
        }
        else
        {
            Database.DbConfig.Delete(DbConfig!);
        }
    }

    public void EnableQueues(Sdz3File.ModeType archiveMode = Sdz3File.ModeType.Write)
    {
        LogFile.Current.Write("Starting...");

        // An archive open in a different mode is closed first, so Open is reached only from a
        // closed archive or one already in the requested mode.
        if (Sdz3File!.Mode != Sdz3File.ModeType.Closed && Sdz3File.Mode != archiveMode)
        {
            Sdz3File.Close();
        }

        Sdz3File.Open(archiveMode);
        LogFile.Current.Write("Completed");
    }

    public void FlushQueues(DbWriteQueue2.ItemsWaiting itemsWaiting = null)
    {
        LogFile.Current.Write("Starting...");
        // The archive is closed before the database write queue is flushed. The flush runs only
        // when DbConfig is the concrete DbConfig type.
        Sdz3File!.Close();
        if (DbConfig is DbConfig config)
        {
            config.FlushWriteQueue(itemsWaiting);
        }

        LogFile.Current.Write("Completed");
        LogFile.Current.Flush();
    }

    /// <summary>
    /// Needs DbConfig from OpenArchiveForRead. It builds the same DbFile as CreateForWrite, without
    /// any archive or key setup, and must run before InitForRead, which reads DbFile.
    /// </summary>
    public void InitDbFileForRead()
    {
        DbFile = new DbFile
        {
            DbData = new DbData
            {
                FamilyName = FamilyName,
                ProductName = ProductName,
                SdMaps = SdMaps
            },
            DbFilename = DbConfig!.DbFilename,
            IsReadOnly = DbConfig.IsReadOnly,
            PlatformId = DbConfig.PlatformId,
            SchemaVersion = DbConfig.SchemaVersion,
            TimeZoneId = DbConfig.TimeZoneId,
            TimeZoneInfo = DbConfig.TimeZoneInfo,
            IsDaylightSavingTime = DbConfig.IsDaylightSavingTime
        };

        if (DbConfig is DbConfig dbConfig)
        {
            dbConfig.InitDbFile(DbFile);
        }
    }

    public void InitForRead()
    {
        // Names and maps are filled from DbFile before products are loaded from the database.
        ProductName.InitTitles(DbFile!);
        FamilyName.InitTitles(DbFile!);

        SdMaps.Fill(DbFile!);

        DbProducts.InitForRead(DbConfig!);

        using var dbRead = DbConfig!.GetDbReader();
        var version = dbRead.Find<SdVar>("DalreLin.Version");
        // A database without a DalreLin.Version variable is treated as 3.0.0, the same default
        // used for archives without version.json.
        Version = new Version(version?.Value ?? "3.0.0");
    }

    public UserData OpenArchiveForRead(SdFileType sdFileType)
    {
        // errMsg is updated before each step that can fail. It is used only when an
        // InvalidOperationException is caught and not accepted; the method then falls through to
        // the final throw with that message. All other exceptions are logged and rethrown
        // unchanged.
        var errMsg = "Unknown error";
        try
        {
            // A bare .realm source skips the archive: it is copied into the temp folder and opened
            // as the database. The extension check is case-sensitive.
            if (Path.GetExtension(Source) == ".realm")
            {
                DbFileOnly();
                return this;
            }

            var isExtracted = WasSourceExtracted();
            // A zip holding exactly one entry is treated as a wrapper, and that entry is opened as
            // the archive instead of the source.
            var filename = isExtracted ? SourceExtracted : Source;
            // The archive directory starts with the Ui platform id and is switched to the
            // database's platform once the realm is opened.
            var dir = new Sdz3FileDir(ArchiveDir, SdOs.PlatformId.Ui);
            Sdz3File = new Sdz3File(filename!, dir, isExtracted);

            Sdz3File.Open(Sdz3File.ModeType.Read);
            ArchiveReader = new ArchiveReader(Sdz3File);

            errMsg = "Unable to read version file in archive";
            var versionFile = ReadVersionFromArchive();
            
            Version = new Version(versionFile.Version!);
            // NotSet, or any value with the Realm flag, extracts the realm and makes the session
            // read-write. Any other value leaves the archive read-only without opening a database.
            if (sdFileType == SdFileType.NotSet || sdFileType.HasFlag(SdFileType.Realm))
            {
                errMsg = $"Unable to read realm file {versionFile.RealmFile} in archive";
                var realmFilepath = ArchiveReader.Read(versionFile.RealmFile!, PrivateTemp!.Dir, false);
                DbConfig = new DbConfig(realmFilepath);
                Sdz3File.Sdz3FileDir.PlatformId = DbConfig.PlatformId;
                SdFileType = SdFileType.ArchiveReadWrite;
            }
            else
            {
                SdFileType = SdFileType.ArchiveReadOnly;
            }


            return this;
        }
        catch (InvalidOperationException e)
        {
            LogFile.Current.Write(e);
            // One specific HResult, raised after the archive is already open for reading,
            // downgrades the result to read-only instead of failing.
            if (e.HResult == -2146233079 && Sdz3File is { Mode: Sdz3File.ModeType.Read })
            {
                SdFileType = SdFileType.ArchiveReadOnly;
                return this;
            }
        }
        catch (Exception e)
        {
            LogFile.Current.Write(e);
            throw;
        }
        
        throw new Exception(errMsg);
    }

    /// <summary>
    ///     Is called at the end of the Writting to save the archive in
    ///     a given dir and with a given name. A syd (or sdz) file will be
    ///     created.
    /// </summary>
    /// <param name="destDir"></param>
    /// <param name="destFilename">null keeps the archive's own name</param>
    public void Save(string destDir, string? destFilename = null)
    {
        // The archive is closed, reopened for write to add the database and log file, and closed
        // again; only then is it saved to the destination.
        Sdz3File!.Close();
        AddRealmToArchive();

        string destFile = Sdz3File.Save(destDir, destFilename);

        try
        {
            // The size ping is best effort: any error reading the file size or sending the ping is
            // swallowed, so it never fails the save.
            var info = new FileInfo(destFile);
            var ping = new SdbzSize();
            ping.SendPing(info.Length);
        }
        catch (Exception)
        {
        }
    }

    private void AddRealmToArchive()
    {
        // The database file is added under the DalreLin product; the log file is added only if it
        // exists on disk.
        var dbArchiveItem = new ArchiveFile(DbConfig!.DbFilename, ProductName.ProductShortName.DalreLin, string.Empty, true);
        Sdz3File!.Open(Sdz3File.ModeType.Write);
        Sdz3File.Write(dbArchiveItem);

        if (File.Exists(LogFile.Current.Filename))
        {
            var logFileArchiveItem = new ArchiveFile(LogFile.Current.Filename, ProductName.ProductShortName.DalreLin,
                string.Empty, true);
            Sdz3File.Write(logFileArchiveItem);
        }

        Sdz3File.Close();
    }

    private bool IsSavedToSameDir(string destFile)
    {
        var destDir = Path.GetDirectoryName(destFile);
        var srcDir = Path.GetDirectoryName(Sdz3File!.Filename!);
        // Case is ignored only when the database platform is Windows. A null destination
        // directory, as for a root path, returns false.
        StringComparison stringComparison = DbConfig!.PlatformId.IsWindows() ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

        return destDir is {} && destDir.Equals(srcDir, stringComparison);
    }

    private void DeleteFile(string file, int secsForDelete)
    {
        // Tries up to secsForDelete times, one second apart, and stops at the first success. If
        // every attempt fails, the file stays and only the log and console report it; a count of
        // zero or less makes no attempt.
        for (int i = 0; i < secsForDelete; i++)
        {
            try
            {
                File.Delete(file);
                LogFile.Current.Write($"Deleted: {file}");
                break;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, $"while deleting {file}, retrying: {i} / {secsForDelete}");
                SdConsole.WriteLine("Exception: " + ex.Message + ", while deleting file " + file);
                Thread.Sleep(1000);
            }
        }
    }

    private void DbFileOnly()
    {
        if (Source is null)
        {
            throw new ArgumentNullException(nameof(Source));
        }

        var name = Path.GetFileName(Source);
        var path = Path.Combine(PrivateTemp!.Dir, name);
        // File.Copy does not overwrite, so a file of the same name already in the temp folder
        // makes this throw.
        File.Copy(Source, path);
        DbConfig = new DbConfig(path);
        SdFileType = SdFileType.Realm;
    }

    private bool WasSourceExtracted()
    {
        try
        {
            using var archive = ZipFile.OpenRead(Source);
            // Any other entry count means the source is itself the archive. An error opening the
            // zip, such as for a non-zip source, is logged and rethrown.
            if (archive.Entries.Count != 1)
            {
                return false;
            }

            var dir = Sdz3FileDir.NextTempDirId;
            var tempDir = Path.Combine(PrivateTemp!.Dir, dir.ToString());
            if (!Directory.Exists(tempDir))
            {
                Directory.CreateDirectory(tempDir);
            }

            var entry = archive.Entries.First();
            var filename = Path.Combine(tempDir, entry.Name);
            entry.ExtractToFile(filename);
            SourceExtracted = filename;
            return true;
        }
        catch (Exception e)
        {
            LogFile.Current.Write(e);
            throw;
        }
    }

    private VersionFile ReadVersionFromArchive()
    {
        // version.json is preferred. When it is absent or unreadable, the plain-text Version entry
        // is scanned for a line starting "Realm=", so "Realm=data.realm" gives RealmFile
        // "data.realm".
        var versionFile = ReadVersionJsonFromArchive();
        if (versionFile is { })
        {
            return versionFile;
        }
        
        var versionOriginal = ArchiveReader.Read("Version", false);
        versionFile = new VersionFile();

        // Default version is 3.0.0
        versionFile.Version = "3.0.0";
        versionFile.Created = "Unknown";
        versionFile.DalreLinTypeStr = null;

        foreach (var s in versionOriginal.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (s.StartsWith("Realm="))
            {
                // Only the text between the first and second "=" is kept, so a value containing
                // "=" is cut short.
                var tokens = s.Split(new[] { "=" }, StringSplitOptions.None);
                versionFile.RealmFile = tokens[1];
            }
        }

        return versionFile;
    }
    
    private VersionFile ReadVersionJsonFromArchive()
    {
        try
        {
            // Any failure to read or parse returns null, which ReadVersionFromArchive takes as the
            // signal to fall back.
            var contents = ArchiveReader.Read("version.json", false);
            return contents.FromJsonString<VersionFile>(Json.SystemTextJsonVersion)!;
        }
        catch (Exception)
        {
            return null!;
        }
    }

    #endregion
}
