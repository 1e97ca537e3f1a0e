/*
 * Defines the stored record of a scan: a status kept as text and read back as an enum, start, stop
 * and duration values for logging and for scanning, a description and a list of component names.
 * Clone builds a separate copy that is not added to any realm here.
 */
using MongoDB.Bson;

using Realms;

namespace Diag.Database.Models.DalreLin {

  using System;
  using System.Collections.Generic;

  using PropertyChanged;

  [DoNotNotify]
  public sealed class SdScan : RealmObject {
    public class Enums {
      public enum StatusType {
        Running,
        Canceled,
        Error,
        Completed,
        // Names the callers use for the same statuses.
        Starting = Running,
        /// <summary>
        /// Each alias shares the numeric value of the status it names, so once parsed, Done,
        /// Complete and Completed all compare equal.
        /// </summary>
        Stopped = Canceled,
        Complete = Completed,
        Done = Completed,
      }
    }

    [PrimaryKey]
    public int Id { get; set; }

    public string StatusStr { get; set; }

    /// <summary>
    /// This is computed from StatusStr on every read and has no setter, so a status change must be
    /// written to StatusStr.
    /// </summary>
    public SdScan.Enums.StatusType Status => Lib.SdConvert.GetEnum<SdScan.Enums.StatusType>(StatusStr);

    public long LogSeconds   { get; set; }

    public DateTimeOffset LogStart { get; set; }

    public DateTimeOffset LogStop { get; set; }

    public long ScanSeconds { get; set; }

    public DateTimeOffset ScanStart { get; set; }

    public DateTimeOffset ScanStop { get; set; }

    public bool IsLogging { get; set; }

    public string Description { get; set; }

    public IList<string> Components { get; }

    public SdScan Clone() {
      SdScan clone = new SdScan { Id = this.Id, StatusStr = this.StatusStr, LogSeconds = this.LogSeconds, LogStart = this.LogStart, LogStop = this.LogStop, ScanSeconds = this.ScanSeconds, ScanStart = this.ScanStart, ScanStop = this.ScanStop, IsLogging = this.IsLogging, Description = this.Description };
      // Components has no setter, so the clone's own list is filled one item at a time instead of
      // being assigned.
      foreach (var component in this.Components) {
        clone.Components.Add(component);
      }
      return clone;
    }
  }
}
