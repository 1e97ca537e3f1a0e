/*
 * Holds the state shared by one run's commands: user data, the message cache, the cancellation
 * token, totals and the concurrency settings. CreateTask filters commands by CmdId duplicates and
 * by OS, logging each rejection and returning null. Accepted commands are wrapped in an unstarted
 * task and passed to ConfigCmds, which starts them as slots free. Wait blocks until ConfigCmds has
 * no running or queued tasks.
 */
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using static Diag.ProductName;
using DynamicData;
using Realms;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using SdCmd = Diag.Database.Models.DalreLin.SdCmd;
using SdCmdLog = Diag.Database.Models.DalreLin.SdCmdLog;
using SdCmdLogCache = Diag.Database.Models.DalreLin.SdCmdLogCache;

namespace Diag.Script
{
    public class Config
    {
        /// <summary>
        /// The public constructor chains here so that _configCmds exists before UpdateFrom is
        /// called.
        /// </summary>
        private Config(int id)
        {
            _configCmds = new ConfigCmds(this);
            Id = id;
        }

        public Config(int id, Total total, UserData userData, ISourceCache<Message, int> messages,
            CancellationToken cancellationToken, string iso, ConfigConcurrent configConcurrent)
            : this(id)
        {
            Total = total;
            UserData = userData;
            Messages = messages;
            CancellationToken = cancellationToken;
            Iso = iso;
            ConfigConcurrent = configConcurrent;

            // Sets the starting concurrency limit to configConcurrent.Initial.
            _configCmds.UpdateFrom(configConcurrent);
        }
        
        internal Task CreateTask(Cmd cmd)
        {
            // A repeated CmdId is logged with the command's details and gets no task.
            if (HasCmdRun(cmd))
            {
                SdCmdLogCache log = SdCmdLogCreate.Create(cmd, new Lib.ObjectName().Method,
                    SdCmdLog.Enums.LogType.CmdDuplicate, cmd.CreateDuplicateStr());
                UserData.DbConfig.Enqueue(log);
                return null;
            }

            // ReSharper disable once ConvertIfStatementToReturnStatement
            if (cmd.ForOs.HasOsFlag(Properties.Current.DatabaseSystem.PlatformId))
                return QueueCmd(UserData.DbConfig, cmd);
            // The warning records the current platform, the time zone and the command's ForOs
            // value.
            SdCmdLogCache warning = SdCmdLogCreate.Create(cmd, new Lib.ObjectName().Method,
                SdCmdLog.Enums.LogType.NotRunForOs, 
                $"PlatformId: {Properties.PlatformIdToStr(Properties.Current.DatabaseSystem.PlatformId)}" +
                $", TimeZoneId: {Properties.Current.DatabaseSystem.TimeZoneId}" +
                $", ForOs: {Properties.PlatformIdToStr(cmd.ForOs)}") ;
            UserData.DbConfig.Enqueue(warning);
            return null;
        }

        /// <summary>
        /// TryAdd fails when this Config has already seen the id. Otherwise the id is recorded, and
        /// the command still counts as run if the Realm database already holds an SdCmd with that
        /// id.
        /// </summary>
        private bool HasCmdRun(Cmd cmd)
        {
            if (!_cmdsRun.TryAdd(cmd.CmdId, true))
                return true;

            using (Realm realm = UserData.DbConfig.GetRealm())
            {
                return realm.Find<SdCmd>(cmd.CmdId) != null;
            }
        }

        internal void RemoveFromCache(Cmd cmd)
        {
            _configCmds.RemoveFromCache(cmd);
        }

        /// <summary>
        /// Ids are only ever added here, never removed, for the lifetime of this Config.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> _cmdsRun = new ConcurrentDictionary<string, bool>();
        private readonly ConfigCmds _configCmds;
        internal ConfigConcurrent ConfigConcurrent { get; }
        public UserData UserData { get; }
        public int Id { get; }

        public ISourceCache<Message, int> Messages { get; }

        public CancellationToken CancellationToken { get; }

        public string Iso { get; }

        public Total Total { get; }

        /// <summary>
        /// TaskId is recorded so that RemoveFromCache can later remove the task from the ConfigCmds
        /// cache by its key.
        /// </summary>
        private Task QueueCmd(IDbConfig dbConfig, Cmd cmd)
        {
            Task task = new Task(cmd.Running);
            cmd.TaskId = task.Id;
            _configCmds.Enqueue(task, cmd.IsCmdSync);
            return task;
        }

        /// <summary>
        /// Returns only after ConfigCmds reports no running tasks and an empty queue; it checks
        /// once per second.
        /// </summary>
        public void Wait(DbWriteQueue2.ItemsWaiting itemsWaiting)
        {
            _configCmds.Wait(itemsWaiting);
        }
    }
}
