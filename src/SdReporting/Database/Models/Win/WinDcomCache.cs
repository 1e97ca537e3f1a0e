/*
 * Holds the settings of a DCOM application as plain strings, including IsStorageActivationEnabled
 * and UseSurrogate, which stay as text rather than being parsed. Create turns them into a WinDcom
 * realm object.
 */
namespace Diag.Database.Models.Win;

public sealed class WinDcomCache : Diag.Database.IRealmObjectCache
{
  public string AppId { get; set; }

  public string AuthenticationLevel { get; set; }

  public string Caption { get; set; }

  public string CustomSurrogate { get; set; }

  public string Description { get; set; }

  public string IsStorageActivationEnabled { get; set; }

  public string LocalService { get; set; }

  public string RemoteServerName { get; set; }

  public string RunAsUser { get; set; }

  public string ServiceParameters { get; set; }

  public string SettingId { get; set; }

  public string UseSurrogate { get; set; }

  public string LaunchPermission { get; set; }

  public string AccessPermission { get; set; }

  public Realms.RealmObject Create()
  {
    // Copies each of the fourteen properties to the WinDcom property of the same name; no value is
    // checked or converted, so null strings are passed as they are.
    return new WinDcom {AppId = AppId, AuthenticationLevel = AuthenticationLevel, Caption = Caption, CustomSurrogate = CustomSurrogate, Description = Description, IsStorageActivationEnabled = IsStorageActivationEnabled, LocalService = LocalService, RemoteServerName = RemoteServerName, RunAsUser = RunAsUser, ServiceParameters = ServiceParameters, SettingId = SettingId, UseSurrogate = UseSurrogate, LaunchPermission = LaunchPermission, AccessPermission = AccessPermission};
  }
}
