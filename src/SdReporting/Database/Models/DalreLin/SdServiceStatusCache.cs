/*
 * Carries a service's name, product, display name, type, start mode, status, exit code, file
 * details and state flags as a plain cache object. Create turns it into a stored SdServiceStatus,
 * copying each of its fifteen values by name.
 */
using MongoDB.Bson;

using Realms;

namespace Diag.Database.Models.DalreLin {

  using PropertyChanged;

  [DoNotNotify]
  public sealed class SdServiceStatusCache : IRealmObjectCache {
    public string ServiceName { get; set; }
    public string ProductShortNameStr { get; set; }
    public string DisplayName { get; set; }
    public string ServiceTypeStr { get; set; }
    public string StartModeStr { get; set; }
    public string ServiceStatusStr { get; set; }
    public int ExitCode { get; set; }
    public string File { get; set; }
    public string FileVersion { get; set; }
    /// <summary>
    /// This flag is stored beside ExitCode, and nothing here derives one from the other.
    /// </summary>
    public bool IsExitCodeOk { get; set; }
    public bool IsRunning { get; set; }
    public bool IsInstalled { get; set; }
    public bool IsOptional { get; set; }
    public int FindingStatusI { get; set; }
    public string FindingStatusStr { get; set; }

    /// <summary>
    /// The new SdServiceStatus is not added to any realm here. A field missing from this
    /// initializer keeps its default value in the result.
    /// </summary>
    public RealmObject Create() => new SdServiceStatus { ServiceName = this.ServiceName, ProductShortNameStr = this.ProductShortNameStr, DisplayName = this.DisplayName, ServiceTypeStr = this.ServiceTypeStr, StartModeStr = this.StartModeStr, ServiceStatusStr = this.ServiceStatusStr, ExitCode = this.ExitCode, File = this.File, FileVersion = this.FileVersion, IsExitCodeOk = this.IsExitCodeOk, IsRunning = this.IsRunning, IsInstalled = this.IsInstalled, IsOptional = this.IsOptional, FindingStatusI = this.FindingStatusI, FindingStatusStr = this.FindingStatusStr };
  }
}
