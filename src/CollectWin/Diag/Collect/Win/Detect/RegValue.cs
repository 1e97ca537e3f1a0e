using Diag.Database.Models.Win;
using static Diag.SdOs;

namespace Diag.Collect.Win.Detect
{
  /// <summary>
  /// Base of the registry-value detectors (RegFirstSubkeyValue, RegFirstSubkeyValueFile): where to
  /// look (view, key path, value name); each subclass decides what counts as found and which
  /// version it reports. As a DetectBy of the detection script it looks on the scan's platform.
  /// </summary>
  public abstract class RegValue : Product.DetectBy
  {
    public OsRedirection OsRedirection { get; set; }
    public string Path { get; set; }
    public string ValueName { get; set; }

    public override (bool Detected, string Version) IsDetected(UserData userData) => IsDetected(userData.DbConfig.PlatformId);

    public abstract (bool Detected, string Version) IsDetected(PlatformId platformId);
  }
}
