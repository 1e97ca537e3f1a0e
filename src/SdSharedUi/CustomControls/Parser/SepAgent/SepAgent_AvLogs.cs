/*
 * Defines the shared base for text-log parsers that turn comma-separated events into DataTable
 * rows, plus the factory that picks one. Create chooses a subclass by log type, falling back to
 * the user-interface parser. It calls CreateDataTable before returning, so the table exists before
 * the first Parse. Each Parse reads its remaining fields from the tokenizer given to the
 * constructor, so tokens must be taken in record order. The base also holds helpers and lookup
 * tables that turn quoted text, action codes and virus type numbers into display strings.
 */
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using System.Data;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
  public abstract class AvLogs
  {
    #region Interface

    /// <summary>
    /// Set by each subclass's CreateDataTable; it stays null until that call.
    /// </summary>
    public DataTable DataTable { get; protected set; }

    public abstract void CreateDataTable(string name);

    public abstract void Parse(DateTime date, string eventIdStr, string logTypeStr, AvEvents.EventId eventId);

    #endregion Interface

    #region Constructor

    protected AvLogs(SdStringTokenizer tokenizer)
    {
      Tokenizer = tokenizer;
    }

    /// <summary>
    /// The same tokenizer is used for the parser's whole lifetime; each Parse continues from the
    /// tokenizer's current position.
    /// </summary>
    protected SdStringTokenizer Tokenizer { get; }

    #endregion Constructor

    #region Protected Methods

    /// <summary>
    /// Removes at most one double quote from each end: "abc" in quotes becomes abc, and a lone
    /// quote character becomes an empty string.
    /// </summary>
    protected string RemoveQuote(string value)
    {
      if (value.StartsWith("\""))
        value = value.Substring(1);

      return value.EndsWith("\"") ? value.Substring(0, value.Length - 1) : value;
    }

    /// <summary>
    /// value may be an Action name or a number, because Enum.TryParse accepts both: "3" becomes
    /// Del, shown as Delete or Deleted. Text that is neither gives Unknown Action. A parsed value
    /// with no entry in the chosen table, such as 110 or an undefined number like 99, gives Unable
    /// to map Action.
    /// </summary>
    protected string ConvertAction(string value, bool isPastTense)
    {
      if (!Enum.TryParse(value, out Action actionValue))
        return $"Unknown Action: {value}";

      if (!(isPastTense ? _mapActionToPastTense : _mapActionToCurrent).TryGetValue(actionValue, out string result))
        return $"Unable to map Action: {actionValue}";

      return result;
    }

    protected string ConvertVirusType(string value)
    {
      // uint.Parse throws on text that is not an unsigned decimal number, so the caller must pass
      // the raw numeric field.
      var convValue = uint.Parse(value);
      // One number carries both parts. The category mask keeps bits 4–7 and 20–23, and the type
      // mask keeps every other bit. For 0x150, the category is 0x50 (HackerTools) and the type is
      // 0x100 (File).
      var category = (VirusCategory)(convValue & 0x00F000F0);
      var type = (VirusType)(convValue & 0xFF0FFF0F);

      var result = new System.Text.StringBuilder();
      // A type of exactly 0 means no type bits are set. The result is then the category's display
      // name followed by "; Virus", so 0x30 gives Heuristic; Virus. A category missing from the
      // table, such as 0xD0, gives Unmapped category: 208; Virus.
      if (type == VirusType.VirusTypeChecksum)
      {
        if (!_mapVirusCategoryToStr.TryGetValue(category, out string catStr))
          return $"Unmapped category: {category}; Virus";

        return $"{catStr}; Virus";
      }

      if (HasFlag(type, VirusType.BootSector))
        result.AppendDelimited("BootSector");

      if (HasFlag(type, VirusType.File))
      {
        result.AppendDelimited("File");
        // Mutation and Macro are reported only when the File bit is also set.
        if (HasFlag(type, VirusType.Mutation))
          result.AppendDelimited("Mutation");

        if (HasFlag(type, VirusType.Macro))
          result.AppendDelimited("Macro");
      }

      if (HasFlag(type, VirusType.MemoryResident))
        result.AppendDelimited("MemoryResident");

      if (HasFlag(type, VirusType.VirusBehavior))
        result.AppendDelimited("VirusBehavior");

      if (HasFlag(type, VirusType.CompressedFile))
        result.AppendDelimited("Compressed");

      // In this branch the category is appended last, by enum name. An undefined category appears
      // as its number, and a zero category appears as 0.
      result.AppendDelimited(category.ToString());

      return result.ToString();
    }

    /// <summary>
    /// Both values are widened to long so that any enum can be tested, and the result is true only
    /// when every bit of flag is set in value. CompressedFile is negative as an int, but both sides
    /// are sign-extended the same way, so bit 31 still matches.
    /// </summary>
    private static bool HasFlag(Enum value, Enum flag)
    {
      var v = Convert.ToInt64(value);
      var f = Convert.ToInt64(flag);
      return (v & f) == f;
    }

    #endregion Protected Methods

    #region Static Interface

    /// <summary>
    /// Every log type not listed, including the user-interface type, gets an AvUiLog. The returned
    /// object already has its table built under name.
    /// </summary>
    public static AvLogs Create(string name, SepAgentLog.LogType logType, SdStringTokenizer tokenizer)
    {
      AvLogs logClass = null;
      switch (logType)
      {
        case SepAgentLog.LogType.Application:
          logClass = new AvLog(tokenizer);
          break;

        case SepAgentLog.LogType.Threat:
          logClass = new ThreatLog(tokenizer);
          break;

        case SepAgentLog.LogType.Scan:
          logClass = new ScanLog(tokenizer);
          break;

        case SepAgentLog.LogType.UserInterface:
          logClass = new AvUiLog(tokenizer);
          break;

        default:
          logClass = new AvUiLog(tokenizer);
          break;
      }

      logClass.CreateDataTable(name);

      return logClass;
    }

    #region Consts

    /// <summary>
    /// Present-tense text used when isPastTense is false. The codes 110, 111 and 1000 have no entry
    /// here, so ConvertAction reports them as unmapped.
    /// </summary>
    private static Dictionary<Action, string> _mapActionToCurrent = new Dictionary<Action, string>()
    {
      { Action.Invalid, "Invalid" },
      { Action.Move, "Quarantine" },
      { Action.Rename, "Rename" },
      { Action.Del, "Delete" },
      { Action.Nothing, "Log only" },
      { Action.Clean, "Clean security risk" },
      { Action.RemoveMacros, "Clean or delete macros" },
      { Action.SaveAs, "Save As" },
      { Action.SendToIntel, "Send to Alvovio" },
      { Action.MoveBack, "Moved" },
      { Action.RenameBack, "Renamed" },
      { Action.Undo, "Undo" },
      { Action.Bad, "General Failure" },
      { Action.Backup, "Backup" },
      { Action.PendingAnalysis, "Pending analysis" },
      { Action.Partial, "Partial" },
      { Action.Terminate, "Process or service must be halted" },
      { Action.Exclude, "Exclusion Generated" },
      { Action.RebootProcessing, "Restart Processing" },
      { Action.CleanByDelete, "Cleaned by deletion" },
      { Action.AccessDenied, "Access Denied" },
      { Action.TerminateProcessOnly, "Terminate Process" },
      { Action.NoRepair, "No repair currently available" },
      { Action.Fail, "Failed" }
    };

    /// <summary>
    /// Past-tense text used when isPastTense is true. SendToIntel, RenameBack and Undo map to an
    /// empty string, which ConvertAction returns as it is.
    /// </summary>
    private static Dictionary<Action, string> _mapActionToPastTense = new Dictionary<Action, string>()
    {
      { Action.Invalid, "Invalid" },
      { Action.Move, "Quarantined" },
      { Action.Rename, "Renamed" },
      { Action.Del, "Deleted" },
      { Action.Nothing, "Log only" },
      { Action.Clean, "Clean security risk" },
      { Action.RemoveMacros, "Clean or delete macros" },
      { Action.MoveBack, "Moved Back" },
      { Action.SaveAs, "Saved as" },
      { Action.SendToIntel, "" },
      { Action.RenameBack, "" },
      { Action.Undo, "" },
      { Action.Bad, "General Failure" },
      { Action.Backup, "Backup" },
      { Action.PendingAnalysis, "Pending analysis" },
      { Action.Partial, "Partial" },
      { Action.Terminate, "Process or service must be halted" },
      { Action.Exclude, "Exclusion Generated" },
      { Action.RebootProcessing, "Restart Processing" },
      { Action.CleanByDelete, "Cleaned" },
      { Action.AccessDenied, "Access Denied" },
      { Action.TerminateProcessOnly, "Process Terminated" },
      { Action.NoRepair, "No repair currently available" },
      { Action.Fail, "Failed" }
    };

    /// <summary>
    /// Used only on the zero-type path of ConvertVirusType; the other path prints the enum name
    /// instead.
    /// </summary>
    private static Dictionary<VirusCategory, string> _mapVirusCategoryToStr = new Dictionary<VirusCategory, string>()
    {
      { VirusCategory.NonViralMalicious, "Non Viral Malicious" },
      { VirusCategory.ReservedMalicious, "Reserved Malicious" },
      { VirusCategory.Heuristic, "Heuristic" },
      { VirusCategory.SecurityRiskOn, "Security Risk On" },
      { VirusCategory.HackerTools, "Hacker Tools" },
      { VirusCategory.Spyware, "Spyware" },
      { VirusCategory.Trackware, "Trackware" },
      { VirusCategory.Dialers, "Dialers" },
      { VirusCategory.RemoteAccess, "Remote Access" },
      { VirusCategory.Adware, "Adware" },
      { VirusCategory.JokePrograms, "Joke Programs" },
      { VirusCategory.SecurityRiskOff, "Security Risk Off" },
      { VirusCategory.ApplicationHeuristic, "Application Heuristic" },
    };

    #endregion Consts

    #region Enums

    /// <summary>
    /// These numeric values are what ConvertAction gets when it parses digit strings; Invalid is -1
    /// and no member has the value 0.
    /// </summary>
    public enum Action
    {
      Invalid = -1,
      Move = 1,
      Rename = 2,
      Del = 3,
      Nothing = 4,
      Clean = 5,
      RemoveMacros = 6,
      SaveAs = 7,
      SendToIntel = 8,
      MoveBack = 9,
      RenameBack = 10,
      Undo = 11,
      Bad = 12,
      Backup = 13,
      PendingAnalysis = 14,
      Partial = 15,
      Terminate = 16,
      Exclude = 17,
      RebootProcessing = 18,
      CleanByDelete = 19,
      AccessDenied = 20,
      TerminateProcessOnly = 21,
      NoRepair = 22,
      Fail = 23,
      InterestingProcessCAL = 110,
      InterestingProcessDetected = 111,
      InterestingProcessHashedDetected = 1000
    }

    /// <summary>
    /// Each name stands for a zero-based field position, from Time at 0 to EnrichedData at 91.
    /// </summary>
    public enum Index
    {
      Time = 0,
      Event = 1,
      Category = 2,
      Logger = 3,
      Computer = 4,
      User = 5,
      Virus = 6,
      File = 7,
      Action1 = 8,
      Action2 = 9,
      Action0 = 10,
      VirusType = 11,
      Flags = 12,
      Description = 13,
      ScanID = 14,
      NewExt = 15,
      GroupID = 16,
      EventData = 17,
      VBinID = 18,
      VirusID = 19,
      QuarFwdStatus = 20,
      Access = 21,
      SNDStatus = 22,
      Compressed = 23,
      Depth = 24,
      StillInfected = 25,
      DefInfo = 26,
      DefSeqNumber = 27,
      CleanInfo = 28,
      DeleteInfo = 29,
      BackupID = 30,
      Parent = 31,
      Guid = 32,
      ClientGroup = 33,
      Address = 34,
      DomainName = 35,
      NTDomain = 36,
      MacAddr = 37,
      Version = 38,
      RemoteMachine = 39,
      RemoteMachineIP = 40,
      Action1Status = 41,
      Action2Status = 42,
      LicenseFeatureName = 43,
      LicenseFeatureVer = 44,
      LicenseSerialNum = 45,
      LicenseFulfillmentID = 46,
      LicenseStartDT = 47,
      LicenseExpirationDT = 48,
      LicenseLifeCycle = 49,
      LicenseSeatsTotal = 50,
      LicenseSeats = 51,
      ErrCode = 52,
      LicenseSeatsDelta = 53,
      Status = 54,
      DomainGuid = 55,
      LogSessionGuid = 56,
      VBinSessionID = 57,
      LoginDomain = 58,
      EventData2 = 59,
      EraserCategoryID = 60,
      DynamicCategorysetID = 61,
      DynamicSubcategorysetID = 62,
      DisplayNameToUse = 63,
      ReputationDisposition = 64,
      ReputationConfidence = 65,
      FirstSeen = 66,
      ReputationPrevalence = 67,
      DownloadedURL = 68,
      CreatorForDropper = 69,
      CIDSState = 70,
      BehaviorRiskLevel = 71,
      DetectionType = 73,
      AcknowledgeText = 74,
      VSICState = 74,
      ScanGUID = 75,
      ScanDuration = 76,
      ScanStartTime = 77,
      TargetAppType = 78,
      ScanCommandGUID = 79,
      ScanType = 80,
      CurrentLocation = 81,
      HIDLevel = 82,
      CertificateIssuer = 83,
      CertificateSigner = 84,
      CertificateThumbprint = 85,
      SignatureType = 86,
      CertificateSerialNumber = 87,
      SignatureTimestampUTC = 88,
      RemoteMachineIPv6 = 89,
      EnhancedOutbreakMode = 90,
      EnrichedData = 91
    }

    /// <summary>
    /// Every category value lies in bits 4–7, inside the category mask used by ConvertVirusType.
    /// </summary>
    public enum VirusCategory
    {
      NonViralMalicious = 0x10,
      ReservedMalicious = 0x20,
      Heuristic = 0x30,
      SecurityRiskOn = 0x40,
      HackerTools = 0x50,
      Spyware = 0x60,
      Trackware = 0x70,
      Dialers = 0x80,
      RemoteAccess = 0x90,
      Adware = 0xa0,
      JokePrograms = 0xb0,
      SecurityRiskOff = 0xc0,
      ApplicationHeuristic = 0xE0
    }

    /// <summary>
    /// All flag bits lie outside the category mask, so one number can hold both parts.
    /// CompressedFile is written as an unchecked int because bit 31 does not fit in a positive int.
    /// </summary>
    [Flags()]
    public enum VirusType
    {
      VirusTypeChecksum = 0,
      BootSector = 1,
      File = 0x100,
      Mutation = 0x200,
      Macro = 0x400,
      MemoryResident = 0x10000,
      VirusBehavior = 0x1000000,
      CompressedFile = unchecked((int)0x80000000)
    }

    #endregion Enums

    #endregion Static Interface
  }

  /// <summary>
  /// Parser used for the user-interface log and for any log type Create does not list. Every event
  /// becomes one row with the date, event text, logger, computer, user and description.
  /// </summary>
  public class AvUiLog : AvLogs
  {
    public AvUiLog(SdStringTokenizer tokenizer) : base(tokenizer)
    {
    }

    public override void CreateDataTable(string name)
    {
      DataTable = new DataTable(name);
      DataTable.Columns.Add(SdDataColumn.Create(typeof(DateTime), "Date", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Event", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LoggedBy", "Logged By", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Computer", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "User", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Description", true));
    }

    public override void Parse(DateTime date, string eventIdStr, string logTypeStr, AvEvents.EventId eventId)
    {
      var row = DataTable.NewRow();
      row["Date"] = date;
      row["Event"] = eventIdStr;

      // One token is skipped before the logger, computer and user. The description is taken with a
      // second argument of 8 and loses its surrounding quotes.
      Tokenizer.NextToken(",");
      row["LoggedBy"] = AvEvents.ConvertLogger(Tokenizer.NextToken(","));
      row["Computer"] = Tokenizer.NextToken(",");
      row["User"] = Tokenizer.NextToken(",");
      row["Description"] = RemoveQuote(Tokenizer.NextToken(",", 8));
      DataTable.Rows.Add(row);
    }
  }
}
