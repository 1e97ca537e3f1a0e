/*
 * Base for writers that keep one Realm and one open write transaction for their whole lifetime.
 * The constructor opens both, and subclasses call Add as many times as needed. Commit finishes or
 * rolls back the transaction, then disposes it and the realm, so it must be the last call.
 */
using System;
using Diag.Lib;
using Diag.Script;
using Realms;
using Realms.Exceptions;

namespace Diag.Database
{
  public abstract class RealmWriter2
  {
    private readonly Transaction _transaction;

    protected Realm Realm { get; }

    protected SdOs.PlatformId PlatformId { get; }

    protected RealmWriter2(IDbConfig dbConfig, SdOs.PlatformId platformId)
    {
      Realm = dbConfig.GetRealm();
      _transaction = Realm.BeginWrite();
      PlatformId = platformId;
    }

    protected void Add(RealmObject realmObject, bool isUpdate)
    {
      try
      {
        // With isUpdate true an existing primary key is overwritten; with false the duplicate
        // exception below is swallowed and the object is not stored.
        Realm.Add(realmObject, isUpdate);
      }
      catch (RealmDuplicatePrimaryKeyValueException)
      {
        // This exception is OK
      }
      catch (RealmException e)
      {
        LogFile.Current.Write(e);
        // This is raised when the realm database file is full
        const int DiskFull = -2146233088;
        if (e.HResult == DiskFull)
        {
          // This is a serous error so stop the program and tell the user
          ScanError.AddError(e, ScanError.KnownErrorTypes.DiskFull);
          // Unlike other errors here, this one reaches the subclass that called Add.
          throw;
        }
      }
      catch (Exception e)
      {
        LogFile.Current.Write(e, "RealmWriter2.Add Exception adding RealmObject");
      }
    }

    protected void Commit()
    {
      try
      {
        if (_transaction.State == TransactionState.Running)
          _transaction.Commit();
        else if (_transaction.State != TransactionState.RollingBack &&
                 _transaction.State != TransactionState.Succeeded)
        {
          LogFile.Current.Write($"Realm Transaction rolled back due to state: {_transaction.State}");
          _transaction.Rollback();
        }

        _transaction.Dispose();
        Realm.Dispose();
      }
      catch (Exception e)
      {
        LogFile.Current.Write(e);
        e.SendTelemetry("RealmWriter2.Commit");
      }
    }
  }
}
