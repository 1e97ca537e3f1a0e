/*
 * Collects database write commands and runs them either one at a time or in parallel under a
 * semaphore. Init must set Config first, because both Enqueue and Run use it. Enqueue ignores
 * commands once a scan error exists; otherwise it stores the command and raises the progress
 * total. Run orders commands by descending QueueOrder, gives each a unique name and runs it with
 * Config. Exceptions are logged, and each dequeue attempt advances the progress count.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Diag.Lib;
using Diag.Script;

namespace Diag.Database
{
  public sealed class RunDbWrites2
  {
    /// <summary>
    /// Static and starting at 1, and Increment returns the new value, so the first instance gets Id
    /// 2 and the next gets 3.
    /// </summary>
    private static int _scanId = 1;
    private int _id;

    private readonly ConcurrentQueue<DbWriteCmd> _unOrderedDbWrites =
      new ConcurrentQueue<DbWriteCmd>();

    public Config Config { get; private set; }

    public int Id => _id;

    public RunDbWrites2()
    {
      _id = Interlocked.Increment(ref _scanId);
    }

    public void Init(Config config)
    {
      Config = config;
    }

    public void Enqueue(DbWriteCmd dbWrite)
    {
      // This list contains commands to be run by the program
      if (ScanError.IsError)
      {
        // Ignore since we are stopping the program
        return;
      }

      _unOrderedDbWrites.Enqueue(dbWrite);
      // Write the progress to the user
      Config.Total.AddToTotal(1);
    }

    public void Enqueue(IEnumerable<DbWriteCmd> dbWrites)
    {
      foreach (var dbWrite in dbWrites)
      {
        Enqueue(dbWrite);
      }
    }

    public void Run(bool isSingleThread = false)
    {
      var dbWrites = new ConcurrentQueue<DbWriteCmd>();
      // For example, QueueOrder values 5, 3 and 1 run in that order; the ordering is a snapshot,
      // so commands enqueued afterwards are not run.
      foreach (var item in _unOrderedDbWrites.OrderByDescending(p => p.QueueOrder))
      {
        dbWrites.Enqueue(item);
      }

      LogFile.Current.Write(
        $"DalreLin Info for isSingleThread: {isSingleThread}, Initial: {Config.ConfigConcurrent.Initial}, Max: {Config.ConfigConcurrent.Max}");
      // Initial 1 and Max 1 select the single-thread path even when isSingleThread is false.
      if ((isSingleThread) || (Config.ConfigConcurrent.Initial == 1 && Config.ConfigConcurrent.Max == 1))
        RunSingleThread(dbWrites);
      else
        Run(dbWrites);
    }

    private void Run(ConcurrentQueue<DbWriteCmd> dbWrites)
    {
      LogFile.Current.Write(
        $"DalreLin Info for initial threads: {Config.ConfigConcurrent.Initial}, Max: {Config.ConfigConcurrent.Max}, and with {dbWrites.Count} DbWriteCmds");

      // Specify the number of inital threads and the max threads here
      var semaphore = new SemaphoreSlim(Config.ConfigConcurrent.Initial, Config.ConfigConcurrent.Max);

      var tasks = new List<Task>();
      while (!dbWrites.IsEmpty)
      {
        // A slot is taken before each launch; a task that finds the queue already empty still
        // releases its slot and advances the count.
        semaphore.Wait();
        var task = Task.Factory.StartNew(() =>
        {
          try
          {
            if (dbWrites.TryDequeue(out var dbWrite))
            {
              // After a scan error, dequeued commands are dropped without running, yet finally
              // still counts them.
              if (ScanError.IsError)
              {
                // Ignore since we are stopping the program
                return;
              }

              dbWrite.CreateUniqueName();
              dbWrite.Run(Config);
            }
          }
          catch (Exception e)
          {
            LogFile.Current.Write($"Exception: {e}");
          }
          finally
          {
            semaphore.Release();
            Config.Total.IncrementCount();
          }
        }, TaskCreationOptions.HideScheduler | TaskCreationOptions.PreferFairness);
        tasks.Add(task);
      }

      LogFile.Current.Write("All tasks have been launched, waiting for them to complete");
      // Blocks the caller until every launched task has finished.
      Task.WhenAll(tasks.ToArray()).Wait();
      LogFile.Current.Write("All tasks have completed");
    }

    private void RunSingleThread(ConcurrentQueue<DbWriteCmd> dbWrites)
    {
      LogFile.Current.Write($"DalreLin Info for running single threaded with {dbWrites.Count} DbWriteCmds");

      while (!dbWrites.IsEmpty)
      {
        string cmdName = null;
        try
        {
          // A scan error ends the loop, leaving the remaining commands unrun.
          if (ScanError.IsError)
          {
            // Ignore since we are stopping the program
            return;
          }

          if (!dbWrites.TryDequeue(out var dbWrite))
            continue;

          cmdName = dbWrite.CreateUniqueName();
          dbWrite.Run(Config);
        }
        catch (Exception e)
        {
          LogFile.Current.Write($"Exception for cmd {cmdName}: {e}");
        }
        finally
        {
          // Runs for failed commands too, so progress advances once per loop pass.
          Config.Total.IncrementCount();
        }
      }

      LogFile.Current.Write("All tasks have completed using a single threaded");
    }
  }
}
