/*
 * Holds the settings for one Realm database file, hands out Realm instances for it, and feeds a
 * batched write queue. The first constructor is for writing: it copies platform and time zone
 * values from the database system and creates the queue, which calls back into GetRealm. The
 * read-only constructor creates no queue. Its platform and time zone values come from the database
 * once InitDbFile has supplied the file and OpenForRead has run. DbData, OpenForRead and
 * GetDbReader all depend on that earlier InitDbFile call.
 */
using System;
using System.Threading;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using Realms;

namespace Diag.Database
{
  public sealed class DbConfig : IDbConfig
  {
    /// <summary>
    /// Set only by Migrate; once true, GetRealm opens the file writable even when IsReadOnly is
    /// true.
    /// </summary>
    private bool _isUpdated;
    private IDbFile _dbFile;
    /// <summary>
    /// Created only by the first constructor, so it stays null for instances made with the
    /// read-only constructor.
    /// </summary>
    private readonly DbWriteQueue2 _writeQueue;

    public const string Extension = "realm";

    public string DbFilename { get; }

    public DbData DbData => _dbFile.DbData;

    public bool IsReadOnly { get; }

    public bool IsValid { get; private set; }

    public SdOs.PlatformId PlatformId { get; private set; }

    public ulong SchemaVersion { get; set; }

    public string TimeZoneId { get; private set; }

    public bool IsDaylightSavingTime { get; private set; }

    public TimeZoneInfo TimeZoneInfo { get; private set; }

    /// <summary>
    ///   Create before the scan or restore
    /// </summary>
    /// <remarks>Use to enqueue datamodels</remarks>
    public DbConfig(string dbFilename, IDatabaseSystem databaseSystem)
    {
      // Values copied here are what DbState writes out, and ReadInit later reads them back into a
      // read-only instance.
      DbFilename = dbFilename;
      PlatformId = databaseSystem.PlatformId;
      TimeZoneId = databaseSystem.TimeZoneId;
      TimeZoneInfo = databaseSystem.TimeZoneInfo;
      IsDaylightSavingTime = databaseSystem.IsDaylightSavingTime;
      _writeQueue = new DbWriteQueue2(this);
    }

    /// <summary>
    ///   Create after the scan
    /// </summary>
    public DbConfig(string dbFile)
    {
      DbFilename = dbFile;
      // No write queue is created, and PlatformId, TimeZoneId and TimeZoneInfo keep their defaults
      // until ReadInit runs.
      IsReadOnly = true;
    }

    internal void InitDbFile(IDbFile dbFile)
    {
      _dbFile = dbFile;
    }

    public void OpenForRead()
    {
      // The schema version is pushed to the file before the reader is created, so the reader opens
      // with it.
      _dbFile.SchemaVersion = SchemaVersion;
      using (var dbReader = _dbFile.GetDbReader())
      {
        ReadInit(dbReader);
      }
    }

    public void Migrate()
    {
      // Update schema
      SchemaVersion = 1;
      var realmConfiguration = new RealmConfiguration(DbFilename) {SchemaVersion = SchemaVersion};
      // Opening and disposing an instance at the new schema version applies the version change;
      // the flag makes later GetRealm calls writable.
      _isUpdated = true;
      using (Realm.GetInstance(realmConfiguration)) {}
    }

    private void MigrationCallback(Migration migration, ulong oldschemaversion)
    {
      var newRealm = migration.NewRealm;
      var oldRealm = migration.OldRealm;
    }

    internal void FlushWriteQueue(DbWriteQueue2.ItemsWaiting itemsWaiting)
    {
      _writeQueue.Flush(itemsWaiting);
    }

    public Realm GetRealm()
    {
      // Don't allow it to write if it is readonly
      var isReadOnly = !_isUpdated && IsReadOnly;
      var realmConfiguration =
        new RealmConfiguration(DbFilename) {IsReadOnly = isReadOnly, SchemaVersion = SchemaVersion};

      // Prevent deleting files that are open when SynchronizationContext is disposed
      var syncContextSave = SynchronizationContext.Current;
      SynchronizationContext.SetSynchronizationContext(null);
      Realm realm = null;
      try
      {
        realm = Realm.GetInstance(realmConfiguration);
      }
      finally
      {
        // Runs even if GetInstance throws, so the caller's context is always put back; the
        // exception then propagates and nothing is returned.
        SynchronizationContext.SetSynchronizationContext(syncContextSave);
      }

      return realm;
    }

    public IDbReader GetDbReader()
    {
      return _dbFile.GetDbReader();
    }

    /// <summary>
    ///   This method is used to queue up DataModels
    /// </summary>
    /// <param name="realmObject"></param>
    public void Enqueue(IRealmObjectCache realmObject)
    {
      Enqueue(realmObject, null);
    }

    /// <summary>
    ///   This method is used to queue up DataModels
    /// </summary>
    /// <param name="realmObject"></param>
    public void Enqueue(IRealmObjectCache realmObject, IMessage message)
    {
      // Null objects are dropped without counting them.
      if (realmObject == null) return;

      // The progress counter rises by one for each accepted object, before it is queued.
      message?.AddToCollected(1);

      _writeQueue.Enqueue(realmObject);
    }

    private void ReadInit(IDbReader dbReader)
    {
      // DbRead read only properties
      if (Enum.TryParse(SdVar.Get<string>(dbReader, ProductName.ProductShortName.DalreLin, "PlatformId"), out SdOs.PlatformId p))
        PlatformId = p;

      TimeZoneId = SdVar.Get<string>(dbReader, ProductName.ProductShortName.DalreLin, "TimeZoneId");
      // An unknown or null id is only logged; TimeZoneInfo keeps its previous value and reading
      // continues.
      try
      {
        TimeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId);
      }
      catch (Exception e)
      {
        LogFile.Current.Write(e);
      }

      // Database script
      FromSdMap.InitReadOnly(dbReader);

      // Reached only when every step above finished, so an exception from SdVar.Get or FromSdMap
      // leaves IsValid false.
      IsValid = true;
    }

    public static void Delete(IDbConfig dbConfig)
    {
      try
      {
        // Any failure is logged rather than thrown.
        Realm.DeleteRealm(new RealmConfiguration(dbConfig.DbFilename) {IsReadOnly = dbConfig.IsReadOnly});
        LogFile.Current.Write("Deleted Realm: " + dbConfig.DbFilename);
      }
      catch (Exception e)
      {
        LogFile.Current.Write(e, "Tried deleting Realm: " + dbConfig.DbFilename);
      }
    }
  }
}
