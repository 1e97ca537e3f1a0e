/*
 * Base for script commands. Run stores the Config, fills in the XAML file and product short name,
 * builds the progress Message and the CmdId, and hands the command to Config.CreateTask. That call
 * returns an unstarted task, or null when the command is skipped. Running is that task's body: it
 * registers the Message, calls OnRunInit and OnRun, then runs and waits on each child command.
 * Afterwards it queues a completion record and a log entry, and releases its slot and Message. Run
 * must come before Running, because Running relies on the Config and Message that Run sets.
 */
using Diag.Database.Models;
using static Diag.ProductName;
using DynamicData;
using Realms;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using static Diag.Lib.ExtensionMethods;
using SdCmd = Diag.Database.Models.DalreLin.SdCmd;
using SdCmdCompletedCache = Diag.Database.Models.DalreLin.SdCmdCompletedCache;
using SdCmdLog = Diag.Database.Models.DalreLin.SdCmdLog;
using SdCmdLogCache = Diag.Database.Models.DalreLin.SdCmdLogCache;

namespace Diag.Script
{
    public abstract class Cmd
    {
        /// <summary>
        /// Child commands that Running starts after OnRun, one at a time and in list order. Each
        /// child receives this command's Config, XamlFile and ProductShortName.
        /// </summary>
        public List<Cmd> Cmds { get; set; } = new List<Cmd>();

        protected Cmd()
        {
        }

        protected Config Config { get; private set; }

        /// <summary>
        /// Passed to ConfigCmds.Enqueue. When true, queuing this command raises the concurrency
        /// limit by one, and finishing it lowers the limit again only while the limit is above Max.
        /// </summary>
        public bool IsCmdSync { get; set; }

        public abstract string NameSpace { get; }

        protected abstract (Status, string message) OnRun(UserData userData, Message message);

        /// <summary>
        /// When non-empty, this replaces Title as the Message title in Run.
        /// </summary>
        protected virtual string InitialTitle => string.Empty;

        protected virtual bool IsDisplayed => true;
        
        protected Message Message { get; private set; }

        public string CmdId { get; private set; }

        public virtual string Name { get; set; }

        public ProductShortName ProductShortName { get; set; }

        public FamilyName.FamilyShortName FamilyShortName { get; set; }

        /// <summary>
        /// Config.CreateTask queues the command only if this value has the flag of the current
        /// database system's platform. Otherwise it logs NotRunForOs and returns null.
        /// </summary>
        public SdOs.PlatformId ForOs { get; set; } = SdOs.PlatformId.All;
        
        /// <summary>
        /// Stays 0 until Run has set Config.
        /// </summary>
        public int ScanId => Config?.Id ?? 0;

        public int TaskId { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Selects which parts go into CmdId; see CreateCmdId.
        /// </summary>
        public virtual Unique Unique => Unique.None;

        public List<View> Views { get; set; } = new List<View>();

        public string XamlFile { get; set; }

        /// <summary>
        /// The returned task is not started here, because ConfigCmds starts it once a slot is free.
        /// A null result means a duplicate CmdId or the wrong OS, so callers use ?.Wait().
        /// </summary>
        public Task Run(Config config, string xamlFile = null, ProductShortName productShortName = ProductShortName.None)
        {
            this.Config = config;
            SetXamlNameAndComponent(xamlFile, productShortName);
            Message = new Message(InitialTitle.IsNullOrEmpty() ? Title : InitialTitle, config.CancellationToken);
            // Computed after SetXamlNameAndComponent, so a product short name inherited from the
            // caller becomes part of the id.
            CmdId = CreateCmdId(this.Unique);
            return Config.CreateTask(this);
        }

        public void Running()
        {
            // Message.Started, set by this timer, is later used to work out the elapsed Seconds.
            Message.StartTimer();

            string result = string.Empty;
            string completedMessage = string.Empty;

            try
            {
                // Added here and removed at the end of Running, so the Message is visible only
                // while the command runs.
                Config?.Messages?.AddOrUpdate(Message);

                OnRunInit(Config?.UserData, Message);

                (Status Result, string CompletedMessage) = OnRun(Config?.UserData, Message);

                result = Result.ToString();
                if (!CompletedMessage.IsNullOrEmpty())
                    completedMessage = CompletedMessage;

                // Each child is waited on before the next one starts, so children run one after
                // another. A child whose task is null is skipped by the ?. operator.
                if (Cmds != null)
                    foreach (Cmd cmd in Cmds)
                        cmd.Run(Config, XamlFile, ProductShortName)?.Wait();
            }
            catch (System.Exception e)
            {
                // An exception from OnRunInit, OnRun or a child is logged as CmdUnhandled. Result
                // stays empty and the completion record is still written below.
                SdCmdLog.Enums.LogType logkind = SdCmdLog.Enums.LogType.CmdUnhandled;

                SdCmdLogCache log = e.CreateLogEntry(this, new Lib.ObjectName(), logkind);
                Config?.UserData.DbConfig.Enqueue(log);
            }

            try
            {
                DateTimeOffset completed = DateTimeOffset.Now;
                // The completion record is keyed by CmdId. Seconds is truncated, so a run of 2.9 s
                // is stored as 2.
                SdCmdCompletedCache sdCmdCompleted = new SdCmdCompletedCache
                {
                    Id = CmdId,
                    Created = completed,
                    StatusStr = SdCmd.Enums.Status.Completed.ToString(),
                    CompletedMessage = completedMessage,
                    CompletedStatus = result,
                    Seconds = (long)completed.Subtract(Message.Started).TotalSeconds,
                };
                Config?.UserData.DbConfig.Enqueue(sdCmdCompleted);

                // For example, result Ok with message "done" produces the log text "Result: Ok,
                // Message: done".
                string message = completedMessage.IsNullOrEmpty() ? string.Empty : $", Message: {completedMessage}";

                SdCmdLog.Enums.LogType logkind = SdCmdLog.Enums.LogType.CmdCompleted;

                SdCmdLogCache log = SdCmdLogCreate.Create(
                    this, new Lib.ObjectName().Method,
                    logkind, $"Result: {result}{message}");
                Config?.UserData.DbConfig.Enqueue(log);
            }
            catch (System.Exception e)
            {
                SdCmdLog.Enums.LogType logkind = SdCmdLog.Enums.LogType.CmdUnhandled;

                SdCmdLogCache log = e.CreateLogEntry(this, new Lib.ObjectName(), logkind);
                Config?.UserData.DbConfig.Enqueue(log);
            }

            // Both blocks above catch their own exceptions, so this cleanup always runs. Removing
            // the task from the ConfigCmds cache triggers its subscription, which can start the
            // next queued task.
            Message.StopTimer();
            Config?.RemoveFromCache(this);
            Config?.Messages?.Remove(Message);
            Config?.Total?.IncrementCount();
        }

        /// <summary>
        /// Override to Initialize member variables before derived classes get run
        /// </summary>
        /// <param name="userData"></param>
        /// <param name="message"></param>
        protected virtual void OnRunInit(UserData userData, Message message)
        {
        }

        /// <summary>
        /// Yields this command and then its direct children only; grandchildren are not included.
        /// </summary>
        public IEnumerable<Cmd> Flatten()
        {
            yield return this;
            if (Cmds != null)
                foreach (Cmd cmd in Cmds)
                    yield return cmd;
        }

        /// <summary>
        /// Text that Config.CreateTask logs as CmdDuplicate when this CmdId has already been seen.
        /// </summary>
        internal string CreateDuplicateStr()
        {
            StringBuilder duplicateSb = new StringBuilder();
            duplicateSb.AppendLine($"Modify Unique: '{Unique}' to a different value if this is not a duplicate.");
            duplicateSb.AppendLine($"  CmdId: {CmdId},");
            duplicateSb.AppendLine($"  Namespace: {NameSpace},");
            duplicateSb.AppendLine($"  Name: {Name}");
            duplicateSb.AppendLine($"  ProductShortName: {ProductShortName},");
            duplicateSb.AppendLine($"  XamlFile: {XamlFile}");
            return duplicateSb.ToString();
        }

        /// <summary>
        /// Example with namespace NS. Under Unique.Namespace: name X and product P give "NS.X.P";
        /// an empty name with P gives "NS.P"; X with no product falls through to Unique.Name and
        /// gives "NS.X"; neither gives "NS". Unknown values give "NS".
        /// </summary>
        private string CreateCmdId(Unique unique)
        {
            switch (unique)
            {
                case Unique.None:
                    return $"{NameSpace}";
                case Unique.Name:
                    if (!Name.IsNullOrEmpty())
                        return $"{NameSpace}.{Name}";
                    return CreateCmdId(Unique.None);
                case Unique.Namespace:
                    if (Name.IsNullOrEmpty() &&
                        ProductShortName.IsNone())
                        return CreateCmdId(Unique.None);
                    if (Name.IsNullOrEmpty())
                        return $"{NameSpace}.{ProductShortName}";
                    if (!ProductShortName.IsNone())
                        return $"{NameSpace}.{Name}.{ProductShortName}";
                    return CreateCmdId(Unique.Name);
                default:
                    return CreateCmdId(Unique.None);
            }
        }

        /// <summary>
        /// XamlFile is overwritten only by a non-empty argument. The product short name is
        /// inherited only while the command's own value is None, so an explicitly set one is kept.
        /// </summary>
        private void SetXamlNameAndComponent(string xamlFile, ProductShortName componentShortName)

        {
            if (!xamlFile.IsNullOrEmpty())
                XamlFile = xamlFile;
            if (ProductShortName.IsNone() && !componentShortName.IsNone())
                ProductShortName = componentShortName;
        }

    }
}
