/*
 * Buffers cached data models in a thread-safe queue and writes them to the config's Realm in
 * batches of at most QueueCount per transaction. Enqueue starts a batch on the calling thread once
 * the queue reaches that size and no write is running; Flush drains what is left, batch by batch.
 * A static lock serializes writes across all instances, and the volatile _isWritingToDb flag lets
 * callers skip or wait instead of blocking. Per-item errors are logged and the item dropped; a
 * disk-full error is recorded as a scan error and ends the batch.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using Diag.Lib;
using Diag.Script;
using Realms;
using Realms.Exceptions;

namespace Diag.Database
{
  public class DbWriteQueue2 : IDbQueue
  {
    private static volatile int _id;
    private readonly IDbConfig _dbConfig;
    private const string RealmWriteError = "Realm Write Error:";
    /// <summary>
    /// Static, so batches from every instance and database run one at a time.
    /// </summary>
    private static readonly object _lock = new object();
    private volatile bool _isWritingToDb;
    /// <summary>
    /// Serves both as the queue size that triggers a write in Enqueue and as the largest number of
    /// items one batch takes.
    /// </summary>
    private int QueueCount = 4000;

    private readonly ConcurrentQueue<IRealmObjectCache> _queue = new ConcurrentQueue<IRealmObjectCache>();

    public delegate void ItemsWaiting(string countType, int count);

    public DbWriteQueue2(IDbConfig dbConfig)
    {
      _dbConfig = dbConfig;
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
      // The item is always queued, even during a write; it waits for a later batch or for Flush.
      _queue.Enqueue(realmObject);
      if (_isWritingToDb)
      {
        return;
      }

      // For example, with 3999 items queued nothing is written; the 4000th item triggers a write.
      if (_queue.Count < QueueCount)
        return;

      WriteQueue();
    }

    internal void Flush(ItemsWaiting itemsWaiting)
    {
      LogFile.Current.Write($"Flushing DbWriteQueue queue count: {_queue.Count}");
      // Loops one batch at a time until empty, or until a batch writes nothing; items enqueued
      // during the flush are also written.
      while (_queue.Count > 0)
      {
        // The callback gets the remaining count on every pass and once more after the loop.
        itemsWaiting?.Invoke("Saving database items", _queue.Count);
        if (_isWritingToDb)
        {
          // Wait for the running batch to finish before trying again
          lock (_lock) { }
          continue;
        }

        var countBefore = _queue.Count;
        WriteQueue();
        // If the queue did not shrink and no other write is running, the batch made no progress,
        // for example because GetRealm threw, so the loop stops instead of spinning.
        if (_queue.Count >= countBefore && !_isWritingToDb)
        {
          LogFile.Current.Write($"DbWriteQueue flush stopped, no items were written. Queue: {_queue.Count}");
          break;
        }
      }

      itemsWaiting?.Invoke("Saving database items", _queue.Count);
      LogFile.Current.Write($"Flushed DbWriteQueue. Queue: {_queue.Count}");
    }

    private void WriteQueue()
    {
      Interlocked.Increment(ref _id);
      // Checked before the lock so a concurrent caller returns at once instead of waiting for the
      // running batch.
      if (_isWritingToDb)
      {
        return;
      }

      lock (_lock)
      {
        try
        {
          // Prevent multiple calls while in the process of writing
          _isWritingToDb = true;

          // Store everything on one file, which is our WriteDb Realm file
          using (var realm = _dbConfig.GetRealm())
          {
            using (var transaction = realm.BeginWrite())
            {
              try
              {
                var classNames = new System.Collections.Generic.Dictionary<string, bool>();
                var count = 0;

                // Takes at most QueueCount items and stops early when the queue runs dry.
                for (var i = 0; i < QueueCount; i++)
                {
                  if (!_queue.TryDequeue(out var cacheObj))
                  {
                    break;
                  }

                  // Counted before the add, so the logged total includes duplicates and failed
                  // items.
                  count++;
                  var className = string.Empty;
                  try
                  {
                    className = cacheObj.GetType().Name;
                    if (!classNames.ContainsKey(className))
                    {
                      classNames[className] = true;
                    }

                    // With update false, an existing primary key raises the duplicate exception
                    // below and the item is dropped.
                    realm.Add(cacheObj.Create(), false);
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
                      // Caught by the handler around the loop, so the batch ends; items added so
                      // far are still committed in finally, and items still queued stay for a
                      // later write.
                      throw;
                    }
                  }
                  catch (Exception e)
                  {
                    LogFile.Current.Write(e, $"RealmWriter.Add {RealmWriteError} Exception adding RealmObject of type {className}");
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
                e.SendTelemetry(nameof(DbWriteQueue2) + ".WriteQueue");
              }
              finally
              {
                try
                {
                  // Commits whenever the transaction is still running, including after an
                  // exception, so items already added are kept.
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
                  e.SendTelemetry(nameof(DbWriteQueue2) + ".WriteQueue.finally");
                }
              }
            }
          }
        }
        catch (Exception e)
        {
          LogFile.Current.Write(e);
        }
        finally
        {
          // Cleared in finally so a failed batch never blocks later writes.
          _isWritingToDb = false;
        }
      }
    }
  }
}
