/*
 * Defines script commands that write scan results into the database through a queue, and commands
 * that load writers or other script objects from XAML embedded in assemblies. DbWriteCmd.Run
 * records a Running SdCmd row and calls the derived OnExecute. It then enqueues an error log, the
 * views and a completion row, so skips, errors and caught exceptions each end in a completed
 * record. LoadDbWriters reads a DbWriters object from a resource, fills in missing product and
 * family names, and yields its writers, following nested LoadDbWriters entries. LoadXaml loads a
 * Xaml object and runs it synchronously. Every write goes through UserData.DbConfig.Enqueue, so
 * UserData must be set before any Enqueue call.
 */
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Family;
using Diag.Lib;
using DynamicData;
using Portable.Xaml;
using Portable.Xaml.Markup;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using static Diag.SdOs.PlatformId;
using static Diag.Script.Status;

namespace Diag.Script
{
  /// <summary>
  /// Writes to database
  /// </summary>
  public abstract class DbWriteCmd : Database.ISdCmdLogInfo, IDbQueue
  {
    /// <summary>
    /// Shared by all instances; Interlocked.Increment gives each command a distinct Id even when
    /// commands are built on several threads, and the first gets 1.
    /// </summary>
    private static volatile int _idCnt = 0;

    public int Id { get; } = Interlocked.Increment(ref _idCnt);

    /// <summary>
    /// Can be set to true or derived class
    /// </summary>
    public bool IsSkipped { get; set; } = false;
    /// <summary>
    /// Processed in index order per namespace
    /// </summary>
    public int QueueOrder { get; set; }
    /// <summary>
    /// Used by CreateUniqueName for the NameSpaceName and NameSpaceNameProduct rules, and stored in
    /// the SdCmd row.
    /// </summary>
    public virtual string Name { get; set; }
    public ProductName.ProductShortName ProductShortName { get; set; }
    public FamilyName.FamilyShortName FamilyShortName { get; set; }

    /// <summary>
    /// Set once per run
    /// </summary>
    public string SdCmdId { get; private set; }

    /// <summary>
    /// None means no platform limit; any other value is checked against DbConfig.PlatformId in Run.
    /// </summary>
    public Diag.SdOs.PlatformId ForOs { get; set; } = SdOs.PlatformId.None;

    /// <summary>
    /// After OnExecute, AddViews turns each entry into a database view tied to SdCmdId.
    /// </summary>
    public List<View> Views { get; set; } = new List<View>();

    /// <summary>
    /// Selects how CreateUniqueName builds SdCmdId; the default uses the namespace alone.
    /// </summary>
    public virtual Unique Unique { get => Unique.NameSpaceCount; }
    public abstract string NameSpace { get; }

    /// <summary>
    /// Copied from Config.Id at the start of Run and written into the SdCmd and log rows.
    /// </summary>
    public int ScanId { get; private set; }
    public string Source { get; set; }
    public string Title { get; set; }
    /// <summary>
    /// When non-empty it takes precedence over Title as the progress title.
    /// </summary>
    protected virtual string InitialTitle { get => string.Empty; }

    /// <summary>
    /// Both stay null until Run sets them, and Enqueue dereferences UserData, so nothing can be
    /// enqueued before Run.
    /// </summary>
    public UserData UserData { get; private set; }
    protected Message Message { get; private set; }

    public string CreateUniqueName() => CreateUniqueName(Unique);


    /// <summary>
    /// Each object is enqueued in list order, without a message.
    /// </summary>
    public void Enqueue(List<IRealmObjectCache> realmObjects) { foreach (var i in realmObjects) Enqueue(i); }

    /// <summary>
    /// Enqueue without a message
    /// </summary>
    /// <param name="realmObject"></param>
    public void Enqueue(IRealmObjectCache realmObject)
      => this.UserData.DbConfig.Enqueue(realmObject);

    /// <summary>
    /// Enqueue with a message
    /// </summary>
    /// <param name="realmObject"></param>
    public void Enqueue(IRealmObjectCache realmObject, IMessage message)
      => this.UserData.DbConfig.Enqueue(realmObject, message);

    /// <summary>
    /// Main Run(), from control.
    /// </summary>
    /// <param name="config"></param>
    public void Run(Config config)
    {
      try {
        // Computed only while empty, so a second Run on the same instance keeps the first id even
        // if Name or the product has changed since.
        if (SdCmdId.IsNullOrEmpty()) SdCmdId = CreateUniqueName(Unique); // for unit tests
        UserData = config.UserData;
        ScanId = config.Id;

        // Example: InitialTitle empty and Title "Disks" gives "Disks"; a non-empty InitialTitle
        // always wins.
        string iTitle = InitialTitle.IsNullOrEmpty() == true ? Title : InitialTitle;
        // With no title at all, a class InfoTab would show "Collecting using InfoTab", and the
        // full type name is logged.
        if (iTitle.IsNullOrEmpty()) {
          var t = GetType();
          var n = t.Name;
          iTitle = "Collecting using " + n;
          LogFile.Current.Write("Type does not have a title: " + t.FullName);
        }

        // The Message owns its own cancel source and keeps config's token as the outer
        // cancellation.
        this.Message = new Message(iTitle, config.CancellationToken);
        Message.StartTimer();
        // This happens before the skip checks, so a skipped command still gets a Running row that
        // is then completed as Skipped.
        CreateSdCmd(iTitle);

        if (IsSkipped) {
          SdCmdCompleted(CmdResult.Skipped("DbWrite.IsSkipped is true"), config);
          return;
        }
        // A ForOs the script sets limits the command to that platform, as Config does for a Cmd.
        if (ForOs != SdOs.PlatformId.None && !ForOs.HasOsFlag(UserData.DbConfig.PlatformId)) {
          // Reached when ForOs names platforms that do not include the current
          // DbConfig.PlatformId.
          SdCmdCompleted(CmdResult.Skipped($"Not run for ForOs: {ForOs}"), config);
          return;
        }

        // Registered for display only after both skip checks, so skipped commands never appear in
        // config.Messages; SdCmdCompleted removes it again.
        config?.Messages?.AddOrUpdate(Message);

        // OnRunInit runs first so a derived class can prepare before OnExecute writes anything.
        OnRunInit(UserData, Message);
        var cmdResult = OnExecute(UserData, Message);

        // Only Status Error adds this log row; ErrorExceptionReported does not match, and InfoTab,
        // for one, logs its exception itself before returning that status.
        if (cmdResult.Status == Error) {
          var logItem = new SdCmdLogCache {
            ErrorMessage = cmdResult.Message,
            Message = cmdResult.Message,
            IsViewError = cmdResult.IsViewError,
            ProductShortNameStr = ProductShortName.ToString(),
            ScanId = ScanId,
            SdCmdId = SdCmdId,
            Source = Source,
            Time = DateTimeOffset.Now,
            Type = SdCmdLog.Enums.LogType.Error.ToString()
          };
          Enqueue(logItem);
        }

        // Views are added whatever the result status, including Error.
        AddViews();

        SdCmdCompleted(cmdResult, config);
      }
      catch (Exception e) {
        // Any exception from the steps above, including one thrown by OnExecute, is logged to file
        // and telemetry, then completed as ErrorExceptionReported carrying the full exception
        // text.
        LogFile.Current.Write(e);
        e.SendTelemetry(new ObjectName().FullName, string.Empty);
        SdCmdCompleted(e, config);
      }
    }

    /// <summary>
    /// Create Sd3.View at runtime
    /// </summary>
    private void AddViews()
    {
      // A null list is allowed and adds no views.
      if (Views == null) return;

      foreach (var i in Views) {
        // Each view is keyed by SdCmdId, so it links to this run's command row.
        Enqueue(i.AsSdView(SdCmdId, UserData), Message);
      }
    }

    /// <summary>
    /// Used by unit tests to separate database reading and writing
    /// </summary>
    /// <param name="userData"></param>
    protected virtual void OnRunInit(UserData userData, Message message) { }

    /// <summary>
    /// Runs OnExecute directly, bypassing Run: no SdCmd rows, no skip checks, no timer.
    /// </summary>
    public CmdResult Execute(UserData userData, Message message) => OnExecute(userData, message);

    protected abstract CmdResult OnExecute(UserData userData, Message message);

    /// <summary>
    /// Example with NameSpace "Diag.Script", Name "Disk" and a product P: NameSpaceCount gives
    /// "Diag.Script", NameSpaceName gives "Diag.Script.Disk", and NameSpaceNameProduct gives
    /// "Diag.Script.Disk.P", or "Diag.Script.P" when Name is empty.
    /// </summary>
    private string CreateUniqueName(Unique unique)
    {
      switch (unique) {
        case Unique.NameSpaceCount: return NameSpace;
        case Unique.NameSpaceName: {
            // An empty Name falls back to the namespace alone.
            if (this.Name.IsNullOrEmpty() == false) return NameSpace + "." + Name;
            else return CreateUniqueName(Unique.NameSpaceCount);
          }
        case Unique.NameSpaceNameProduct: {
            // These branches test IsNone on the product name, so the product is only appended
            // while it is not None; keep this order if the rules change.
            if (this.Name.IsNullOrEmpty() && ProductShortName.IsNone()) return CreateUniqueName(Unique.NameSpaceCount);
            else if (this.Name.IsNullOrEmpty()) return $"{NameSpace}.{ProductShortName}";
            else if (ProductShortName.IsNone()) return CreateUniqueName(Unique.NameSpaceName);
            else return $"{NameSpace}.{Name}.{ProductShortName}";
          }
        // Any other Unique value falls back to the namespace alone.
        default: return CreateUniqueName(Unique.NameSpaceCount);
      }
    }

    /// <summary>
    /// Uses SdCmdId and ScanId, so it must run after both are set in Run; it enqueues the Running
    /// row and then an Info log entry.
    /// </summary>
    private void CreateSdCmd(string initialTitle)
    {
      var item = new SdCmdCache {
        Id = SdCmdId,
        Started = DateTimeOffset.Now,
        Name = this.Name,
        NameSpace = this.NameSpace,
        ProductShortNameStr = ProductShortName.ToString(),
        ScanId = ScanId,
        StatusStr = SdCmd.Enums.Status.Running.ToString(),
        Unique = this.Unique.ToString(),
        Source = this.Source,
        QueueOrder = this.QueueOrder,
        InitialTitle = initialTitle
      };
      Enqueue(item);

      var logItem = SdCmdLogCreate.Create(this, new ObjectName(), SdCmdLog.Enums.LogType.Info);
      Enqueue(logItem);
    }

    /// <summary>
    /// Turns a caught exception into an ErrorExceptionReported result carrying the full exception
    /// text.
    /// </summary>
    private void SdCmdCompleted(Exception e, Config config)
    { SdCmdCompleted(CmdResult.ErrorExceptionReported(e.ToString(), false), config); }
    private void SdCmdCompleted(CmdResult cmdResult, Config config)
    {
      // Stays 0 when Message was never created, for example when an exception occurs before the
      // Message is built.
      long secs = 0;

      if (this.Message != null) {
        Message.StopTimer();
        config.Messages?.Remove(Message);
        secs = Message.SecsLong;
      }
      var now = DateTimeOffset.Now;
      var item = new SdCmdCompletedCache {
        Id = SdCmdId,
        Created = now,
        StatusStr = SdCmd.Enums.Status.Completed.ToString(),
        CompletedMessage = cmdResult.Message,
        CompletedStatus = cmdResult.Status.ToString(),
        Seconds = secs
      };

      // Replaces SecsLong with the elapsed time at this moment; started at 10:00:00 and completed
      // at 10:01:05.7 gives 65.
      if (this.Message != null)
        item.Seconds = (long)now.Subtract(this.Message.Started).TotalSeconds;

      Enqueue(item);
    }
  }

  /// <summary>
  /// Container read from XAML by LoadDbWriters, which uses its DbWrites, Cmds, IsSkipped and
  /// product and family names; running it does nothing and returns Ok.
  /// </summary>
  public class DbWriters : Cmd
  {
    public List<DbWriteCmd> DbWrites { get; set; } = new List<DbWriteCmd>();
    public bool IsSkipped { get; set; }
    public override string NameSpace { get => new Lib.ObjectName().Namespace; }

    protected override (Status, string message) OnRun(UserData userData, Message message) => (Status.Ok, string.Empty);
  }

  /// <summary>
  /// GetValue throws NotSupportedException, so any value lookup through this class fails.
  /// </summary>
  public class ExpandWildCardPath : Expand
  {
    protected override char Delimiter { get; } // not used
    protected override string GetValue(string id) => throw new NotSupportedException();
  }

  public class FromSdMapChangeUser : FromSdMap
  {
    protected override string GetValue(string id)
    {
      var text = base.GetValue(id);
      if (text == null) return null;
      var user = base.GetValue("Process.USERNAME");
      return null;
    }
  }

  /// <summary>
  /// Writes a SdInfoTab to database
  /// - Typically saved in "Info Tab" folder
  /// </summary>
  public class InfoTab : DbWriteCmd
  {
    public override string NameSpace { get => new Lib.ObjectName().Namespace; }
    /// <summary>
    /// Includes the product in SdCmdId, so the same tab written for two products gets two command
    /// ids.
    /// </summary>
    public override Unique Unique { get => Unique.NameSpaceNameProduct; }

    public string Dll { get; set; }
    /// <summary>
    /// Resource is in dll Embedded Resource as file
    /// </summary>
    public string Resource { get; set; }

    /// <summary>
    /// Typically "InfoTab/dbg.sd"
    /// </summary>
    public string ArchivePath { get; set; }
    public string TabTitle { get; set; }

    /// <summary>
    /// Loads an SdDoc from the embedded resource, archives it at ArchivePath and enqueues a tab row
    /// that points to that path; exceptions are logged to the database here and returned as
    /// ErrorExceptionReported.
    /// </summary>
    protected override CmdResult OnExecute(UserData userData, Message message)
    {
      try {
        if(ProductShortName.IsNone()) throw new NoNullAllowedException($"ProductShortName can not be {nameof(ProductShortName)}.{nameof(ProductShortName.None)}");
        var doc = Lib.Resource.Load<SdDoc>(Dll, Resource);
        // The cast to ISdFile is undone in SerializeAndArchive, which needs a UserData.
        doc.SerializeAndArchive((ISdFile)userData, ArchivePath, Display.ProductInfoTab);
        var tab = new SdInfoTabCache { ArchivePath = ArchivePath, ProductShortNameStr = ProductShortName.ToString(), Title = TabTitle };
        // The tab row is only enqueued after the archive write has succeeded.
        Enqueue(tab);
        return CmdResult.Ok();
      }
      catch (Exception e) {
        e.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Exception);
        return CmdResult.ErrorExceptionReported(e.Message);
      }
    }
  }

  /// <summary>
  /// Load and execute class specified by resource
  /// </summary>
  public class LoadDbWriters : Cmd
  {
    public override string NameSpace { get => new Lib.ObjectName().Namespace; }

    public string Dll { get; set; }
    /// <summary>
    /// Resource path in Dll
    /// </summary>
    public string ResourcePath { get; set; }

    public LoadDbWriters() { }
    public LoadDbWriters(string dll, string resourcePath) { Dll = dll; ResourcePath = resourcePath; }
    /// <summary>
    /// Expects "dll:resource", e.g. "A.dll:Res.xaml"; parts after a second colon are dropped, and
    /// input with no colon throws IndexOutOfRangeException at p[1].
    /// </summary>
    public LoadDbWriters(string dllResourcePath)
    {
      string[] p = dllResourcePath.Split(new char[] { ':' });
      Dll = p[0];
      ResourcePath = p[1];
    }
    public override string ToString()
    {
      // Inverse of the single-string constructor; empty when either part is missing.
      if (Dll.IsNullOrEmpty() || ResourcePath.IsNullOrEmpty()) return string.Empty;
      return Dll + ":" + ResourcePath;
    }

    /// <summary>
    /// Only returns DbWrites. For unit testing
    /// </summary>
    /// <param name="userData"></param>
    /// <returns></returns>
    public IEnumerable<DbWriteCmd> GetDbWrites(UserData userData)
    {
      // This is an iterator, so nothing runs until it is enumerated; OnRun gets a null message and
      // decides whether to load at all.
      var (status, message) = OnRun(userData, null);
      if (status != (Status.Ok)) {
        // A non-Ok status logs a warning and yields no writers.
        var logItem = SdCmdLogCreate.Create(this, new ObjectName().Method, SdCmdLog.Enums.LogType.Warning, $"Result: {status} {message}");
        userData.DbConfig.Enqueue(logItem);
      }
      else {
        // Load returns any XAML object; only a DbWriters yields writers, and any other type yields
        // nothing.
        var item = Load(userData.DbConfig);
        if (item != null) {
          if (item is DbWriters writers) {
            // A skipped DbWriters yields nothing, not even from its nested loaders.
            if (writers.IsSkipped) yield break;
            // Names resolve in order: the writer's own value, then the DbWriters value, then this
            // loader's value.
            if (writers.ProductShortName.IsNone()) writers.ProductShortName = ProductShortName;
            if (writers.FamilyShortName.IsNone()) writers.FamilyShortName = FamilyShortName;

            if (writers.DbWrites != null) {
              foreach (var i in writers.DbWrites) {
                Update(i, writers.ProductShortName, writers.FamilyShortName);
                yield return i;
              }
            }
            if (writers.Cmds != null) {
              foreach (var j in writers.Cmds) {
                // Only LoadDbWriters entries in Cmds are followed; a nested loader inherits this
                // loader's product, not the DbWriters one, and its family is not filled in.
                if ((j is LoadDbWriters i) == true) { // Can recurse
                  if (i.ProductShortName.IsNone()) i.ProductShortName = ProductShortName;
                  foreach (var k in i.GetDbWrites(userData))
                    yield return k;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// GetDbWrites read to the end at once: when the loading throws, the error is logged and the
    /// writers read before it are kept, so a scan goes on to the next product's writers.
    /// </summary>
    public List<DbWriteCmd> ReadDbWrites(UserData userData)
    {
      // Writers already yielded stay in the list when a later one throws.
      var writers = new List<DbWriteCmd>();
      try {
        foreach (var writer in GetDbWrites(userData))
          writers.Add(writer);
      }
      catch (Exception e) {
        LogFile.Current.Write(e);
      }
      return writers;
    }

    /// <summary>
    /// Always Ok, so the base class always loads; LoadDbWritersIfSdvar overrides this to make
    /// loading conditional.
    /// </summary>
    protected override (Status, string message) OnRun(UserData userData, Message message) => (Status.Ok, string.Empty);

    /// <summary>
    /// Returns the deserialized object or null; failures are enqueued as database log rows instead
    /// of being thrown.
    /// </summary>
    private object Load(IDbConfig dbConfig)
    {
      try {
        var assembly = Lib.Resource.GetAssembly(Dll);
        if (assembly == null) {
          var item1 = SdCmdLogCreate.Create(this, new ObjectName().ToString(),
            SdCmdLog.Enums.LogType.Error, "Unable to load assembly from Dll: " + Dll);
          dbConfig.Enqueue(item1);
          return null;
        }

        // GetManifestResourceStream returns null when no embedded resource has that name.
        using (var stream = assembly.GetManifestResourceStream(ResourcePath)) {
          return XamlServices.Load(stream);
        }
      }
      catch (Exception e) {
        // A failure while logging is swallowed so Load still returns null.
        try {
          LogFile.Current.Write($"Exception: {e}");

          var logItem = e.CreateLogEntry(this, new ObjectName(),
            SdCmdLog.Enums.LogType.Exception,
            "Verify that path is correct and build action is Embedded resource for Dll: " + Dll + ", Resource: " + ResourcePath);
          dbConfig.Enqueue(logItem);
        }
        catch { }
        return null;
      }
    }

    private void Update(DbWriteCmd dbWrite, ProductName.ProductShortName productShortName, FamilyName.FamilyShortName FamilyShortName)
    {
      if (dbWrite.ProductShortName.IsNone()) dbWrite.ProductShortName = productShortName;
      if (dbWrite.FamilyShortName.IsNone()) dbWrite.FamilyShortName = FamilyShortName;
      // Source is always overwritten, so it names the resource the writer actually came from.
      dbWrite.Source = "Dll: " + Dll + ", Resource: " + ResourcePath;
    }
  }

  /// <summary>
  /// Loads writers only when the SdVar's string value equals LoadIfValue; otherwise it returns
  /// Skipped and GetDbWrites logs a warning.
  /// </summary>
  public class LoadDbWritersIfSdvar : LoadDbWriters
  {
    public override string NameSpace { get => new Lib.ObjectName().Namespace; }

    public string SdVarName { get; set; }
    public string LoadIfValue { get; set; }

    protected override (Status, string message) OnRun(UserData userData, Message message)
    {
      // The reader is disposed as soon as the value has been read.
      using (var reader = userData.DbFile.GetDbReader()) {
        var value = SdVar.Get<string>(reader, SdVarName);
        if (value == LoadIfValue)
          return (Status.Ok, $"Loading as SdVar {SdVarName} is {LoadIfValue}");
        else
          return (Skipped, $"Not loading as SdVar {SdVarName} is {value} not {LoadIfValue}");
      }
    }
  }

  /// <summary>
  /// Load a Xaml object from a resource and run it
  /// </summary>
  public class LoadXaml : Cmd
  {
    protected override bool IsDisplayed { get => false; }
    public override string NameSpace { get => new Lib.ObjectName().Namespace; }
    public override Unique Unique { get => Unique.NameSpaceName; }

    public string Dll { get; set; }
    /// <summary>
    /// Resource path in Dll
    /// </summary>
    public string ResourcePath { get; set; }
    /// <summary>
    /// Derived from Dll and ResourcePath; assignments are ignored.
    /// </summary>
    public override string Name { get => Dll + "." + ResourcePath; set { } }

    public LoadXaml() { }
    public LoadXaml(string dll, string resourcePath) { Dll = dll; ResourcePath = resourcePath; }

    /// <summary>
    /// Loads the resource again on each call using the global UserData, and returns 0 when loading
    /// fails.
    /// </summary>
    public int Count() => Load(Properties.Current.UserData.DbConfig)?.Count() ?? 0;

    protected override (Status, string message) OnRun(UserData userData, Message message)
    {
      Xaml xaml = null;
      try {
        xaml = Load(userData.DbConfig);
        if (xaml == null) return (Status.Error, "Unable to load Xaml object from " + Dll + " in " + ResourcePath);
        // Blocks until the returned task finishes; a null task means there is nothing to wait for.
        xaml.Run(this.Config, xaml.XamlFile, xaml.ProductShortName)?.GetAwaiter().GetResult();
      }
      catch (OperationCanceledException) {
        // Cancellation is reported as Canceled and is not logged as an exception.
        return (Status.Canceled, string.Empty);
      }
      catch (Exception e) {
        // xaml may still be null here, hence the null-conditional access in the message.
        var logItem = e.CreateLogEntry(this, new ObjectName(), SdCmdLog.Enums.LogType.Exception,
          $"XamlFile: {xaml?.XamlFile}, ProductShortName: {xaml?.ProductShortName}");
        userData.DbConfig.Enqueue(logItem);
        return (Status.ErrorExceptionReported, e.Message);
      }
      return (Status.Ok, string.Empty);
    }

    private Xaml Load(IDbConfig dbConfig)
    {
      try {
        var assembly = Lib.Resource.GetAssembly(Dll);
        if (assembly == null) {
          var item1 = SdCmdLogCreate.Create(this, new ObjectName().ToString(),
            SdCmdLog.Enums.LogType.Error, "Unable to load assembly from Dll: " + Dll);
          dbConfig.Enqueue(item1);
          return null;
        }

        using (var stream = assembly.GetManifestResourceStream(ResourcePath)) {
          // A resource that is not a Xaml object gives null, which OnRun reports as Error.
          return XamlServices.Load(stream) as Xaml;
        }
      }
      catch (Exception e) {
        try {
          var logItem = e.CreateLogEntry(this, new ObjectName(),
            SdCmdLog.Enums.LogType.Exception,
            "Verify that path is correct and build action is Embedded resource for Dll: " + Dll + ", Resource: " + ResourcePath);
          dbConfig.Enqueue(logItem);
        }
        catch (Exception ex) {
          LogFile.Current.Write($"Exception: {ex}");
        }
        return null;
      }
    }
  }
}
