/*
 * Opens a Realm database from an IDbFile's settings and exposes typed queries and primary-key
 * lookups on it, passing the file's platform and time-zone data through unchanged. The Realm
 * instance is opened in the constructor and released by Dispose, so a reader must be disposed when
 * done and not used afterwards.
 */
using System;
using Realms;
using System.Linq;

namespace Diag.Database;

public class DbReader : IDbReader, IDatabaseSystem, IDisposable
{
  private Realm _realm;
  private readonly IDbFile _dbFile;
  private bool _isDisposed;

  public DbData DbData => _dbFile.DbData;

  public SdOs.PlatformId PlatformId => _dbFile.PlatformId;

  public string TimeZoneId => _dbFile.TimeZoneId;

  public bool IsDaylightSavingTime => _dbFile.IsDaylightSavingTime;

  public TimeZoneInfo TimeZoneInfo => _dbFile.TimeZoneInfo;

  public DbReader(IDbFile dbFile)
  {
    _dbFile = dbFile;
    var realmConfiguration = new RealmConfiguration(_dbFile.DbFilename)
    {
      IsReadOnly = _dbFile.IsReadOnly,
      SchemaVersion = _dbFile.SchemaVersion,
    };

    // Opened with the file's read-only flag and schema version; a failure to open propagates out
    // of the constructor.
    _realm = Realm.GetInstance(realmConfiguration);
  }

  public IQueryable<T> All<T>() where T : RealmObject
  {
    return _realm.All<T>();
  }

  public T Find<T>(long? primaryKey) where T : RealmObject
  {
    return _realm.Find<T>(primaryKey);
  }

  public T Find<T>(string primaryKey) where T : RealmObject
  {
    return _realm.Find<T>(primaryKey);
  }

  public T Find<T>(MongoDB.Bson.ObjectId primaryKey) where T : RealmObject
  {
    return _realm.Find<T>(primaryKey);
  }

  public T Find<T>(Guid? primaryKey) where T : RealmObject
  {
    return _realm.Find<T>(primaryKey);
  }

  /// <summary>
  /// Returns a separate reader with its own Realm instance on the same file. Disposing this reader
  /// does not affect the new one.
  /// </summary>
  public IDbReader GetDbReader()
  {
    return new DbReader(_dbFile);
  }

  public void Dispose() // Implements IDisposable
  {
    Dispose(true);
  }

  protected virtual void Dispose(bool disposing) // Override in derived classes
  {
    // Makes repeated Dispose calls harmless. After the first call, _realm is null, so queries must
    // not follow.
    if (_isDisposed)
    {
      return;
    }

    if (disposing)
    {
      _realm.Dispose();
      _realm = null;
    }

    _isDisposed = true;
  }
}
