/*
 * Holds a CPU feature's display name, enum name and enabled flag, and Create turns them into a new
 * WinCpuFeature.
 */
namespace Diag.Database.Models.Win;

public sealed class WinCpuFeatureCache : Diag.Database.IRealmObjectCache
{
  public string DisplayName { get; set; }

  public string EnumName { get; set; }

  public bool IsEnabled { get; set; }

  public Realms.RealmObject Create()
  {
    return new WinCpuFeature {DisplayName = DisplayName, EnumName = EnumName, IsEnabled = IsEnabled};
  }
}
