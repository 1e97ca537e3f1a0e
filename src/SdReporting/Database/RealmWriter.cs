/*
 * Base for writers that stream objects from OnAdd into a Realm within one transaction per Add
 * call. Add returns at once if a scan error is already recorded. Otherwise it takes a lock, opens
 * a realm from the config, calls OnBeforeTransaction, adds each yielded object, then commits.
 * Duplicates are ignored and other per-object failures are logged and skipped. A disk-full error
 * is recorded as a scan error and ends the loop, though the objects already added are still
 * committed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Diag.Lib;
using Diag.Script;
using Realms;
using Realms.Exceptions;
using static Diag.SdOs;

namespace Diag.Database
{
  public abstract class RealmWriter
  {
    private const string RealmWriteError = "Realm Write Error:";
    /// <summary>
    /// Static, so Add calls from every subclass and every config run one at a time.
    /// </summary>
    private static readonly object _lock = new object();

    public delegate void ItemsWaiting(string countType, int count);

    protected abstract IEnumerable<RealmObject> OnAdd(Realm realm, PlatformId platformId);

    /// <summary>
    /// Runs with the realm open but before the write transaction begins.
    /// </summary>
    protected virtual void OnBeforeTransaction(Realm realm, PlatformId platformId)
    {
    }

    public void Add(IDbConfig dbConfig, bool update = false)
    {
      if (ScanError.IsError)
      {
        return;
      }

      lock (_lock)
      {
        using (var realm = dbConfig.GetRealm())
        {
          OnBeforeTransaction(realm, dbConfig.PlatformId);

          using (var transaction = realm.BeginWrite())
          {
            try
            {
              var classNames = new System.Collections.Generic.Dictionary<string, bool>();

              var count = 0;
              // OnAdd is enumerated inside the transaction, so lazily produced objects are created
              // while it is open.
              foreach (var realmObject in OnAdd(realm, dbConfig.PlatformId))
              {
                var className = string.Empty;
                try
                {
                  className = realmObject.GetType().FullName;

                  // Objects already attached to a closed realm are skipped and not counted.
                  if (realmObject.Realm?.IsClosed == true)
                  {
                    LogFile.Current.Write($"DbWrite.Add Detected that Realm IsClosed, Type: {realmObject.GetType().Name}");
                    continue;
                  }
                  var simpleName = realmObject.GetType().Name;
                  if (!classNames.ContainsKey(simpleName))
                  {
                    classNames[simpleName] = true;
                  }

                  // Update is requested whenever the caller asked for it, so existing records with
                  // the same primary key are overwritten.
                  realm.Add(realmObject, update);
                  // Incremented only after a successful add, so duplicates and failures are left
                  // out of the logged total.
                  count++;
                }
                catch (RealmDuplicatePrimaryKeyValueException)
                {
                  // This exception is OK
                  continue;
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
                    // Caught by the handler around the loop, which logs and reports it; the
                    // finally block still commits what was added.
                    throw;
                  }
                }
                catch (Exception e)
                {
                  LogFile.Current.Write(e, $"{nameof(RealmWriter)}.Add {RealmWriteError} Exception adding RealmObject of type {className}");
                }
              }

              if (count > 0)
              {
                StringBuilder sbClassNames = new StringBuilder();
                foreach (var kvp in classNames)
                {
                  sbClassNames.AppendDelimited(kvp.Key, ", ");
                }
                LogFile.Current.Write($"Wrote {count} items to DB using classes: {sbClassNames}");
              }
            }
            catch (Exception e)
            {
              LogFile.Current.Write(e);
              e.SendTelemetry(nameof(RealmWriter) + ".Add");
            }
            finally
            {
              try
              {
                // Commits whenever the transaction is still running, including after an error.
                if (transaction.State == TransactionState.Running)
                  transaction.Commit();
                else if (transaction.State != TransactionState.RollingBack &&
                         transaction.State != TransactionState.Succeeded)
                {
                  LogFile.Current.Write($"Realm Transaction rolled back due to state: {transaction.State}");
                  transaction.Rollback();
                }
              }
              catch (Exception e)
              {
                LogFile.Current.Write(e);
                e.SendTelemetry(nameof(RealmWriter) + ".Add.finally");
              }
            }
          }
        }
      }
    }
  }
}
