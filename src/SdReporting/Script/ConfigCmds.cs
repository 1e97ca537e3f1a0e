using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Diag.Database;
using DynamicData;
using DynamicData.Kernel;

namespace Diag.Script
{
    /// <summary>
    /// Dispatches tasks from the queue onto running cache, and removes tasks from the cache when done.
    /// </summary>
    internal class ConfigCmds
    {
        internal ConfigCmds(Config config)
        {
            _config = config;
            _cache = new SourceCache<Task, int>(key => key.Id);

            // Every change to the cache, including removals, calls UpdateCache, so finished tasks
            // pull the next ones from the queue.
            _cache.Connect()
                .Subscribe(p => UpdateCache());
        }

        internal void UpdateFrom(ConfigConcurrent configConcurrent)
        {
            _concurrentCmds = configConcurrent.Initial;
        }

        /// <summary>
        /// Queue the task, and start it once a slot is free.
        /// </summary>
        /// <param name="task">A task to start once a slot is free.</param>
        /// <param name="isCmdSync">Whether this cmd can be run with others off its Cmds</param>
        internal void Enqueue(Task task, bool isCmdSync)
        {
            // A sync command waits on its children while holding a slot, so the limit is raised by
            // one to leave room for them.
            if (isCmdSync)
                Interlocked.Increment(ref _concurrentCmds);
            _queue.Enqueue(task);
            UpdateCache();
        }

        private void UpdateCache()
        {
            _isProcessing = true;

            // This starts queued tasks until the running count reaches the limit or the queue is
            // empty.
            while (_cache.Count < _concurrentCmds)
            {
                if (!_queue.TryDequeue(out Task task))
                    break;
                _cache.AddOrUpdate(task);
                task.Start();
            }

            _isProcessing = false;
        }

        /// <summary>
        /// Waits until tasks are finished running, and the queue is empty.
        /// </summary>
        internal void Wait(DbWriteQueue2.ItemsWaiting itemsWaiting)
        {
            UpdateCache();

            // This polls once a second. It returns only when nothing is running or queued and no
            // dispatch is in progress.
            while (_isProcessing || _cache.Count > 0 || (!_queue.IsEmpty))
                Thread.Sleep(1000);
        }

        /// <summary>
        /// Remove from cache and dispose of task
        /// </summary>
        /// <param name="cmd"></param>
        internal void RemoveFromCache(Cmd cmd)
        {
            _cache.RemoveKey(cmd.TaskId);
            // The limit is lowered again only while it sits above Max. The decrement is undone,
            // and dispatch retried, when the result would fall below Min.
            if (cmd.IsCmdSync)
                if (_concurrentCmds > _config.ConfigConcurrent.Max)
                {
                    int cmds = Interlocked.Decrement(ref _concurrentCmds);
                    if (cmds < _config.ConfigConcurrent.Min)
                    {
                        Interlocked.Increment(ref _concurrentCmds);
                        UpdateCache();
                    }
                }
        }

        private int _concurrentCmds;
        private readonly SourceCache<Task, int> _cache ;
        private readonly Config _config;
        private readonly ConcurrentQueue<Task> _queue = new ConcurrentQueue<Task>();
        private bool _isProcessing;
    }
}
