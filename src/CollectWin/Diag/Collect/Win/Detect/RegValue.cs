using Diag.Database.Models.Win;
using static Diag.SdOs;

namespace Diag.Collect.Win.Detect
{
  /// <summary>
  /// Base of the registry-value detectors (RegFirstSubkeyValue, RegFirstSubkeyValueFile): where to
  /// look (view, key path, value name); each subclass decides what counts as found and which
  /// version it reports.
  /// </summary>
  public abstract class RegValue
  {
    public OsRedirection OsRedirection { get; set; }
    public string Path { get; set; }
    public string ValueName { get; set; }

    public abstract (bool Detected, string Version) IsDetected(PlatformId platformId);
  }
}
