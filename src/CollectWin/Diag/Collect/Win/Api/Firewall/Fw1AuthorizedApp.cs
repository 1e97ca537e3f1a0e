/*
 * Captures one authorized application entry from the version-1 firewall API, for a given profile,
 * into a cache record at construction time. Store later queues that record onto the firewall
 * collector's object queue.
 */
using Diag.Collect.Win.Api.Firewall.V1;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

using static Diag.SdOs;

namespace Diag.Collect.Win.Api.Firewall
{
    public class Fw1AuthorizedApp
    {
        private WinFirewall1AuthorizedAppCache _authorizedApp;
        internal Fw1AuthorizedApp(INetFwAuthorizedApplication app, NetFwProfileType type, PlatformId platformId)
        {
            _authorizedApp = new WinFirewall1AuthorizedAppCache();
            _authorizedApp.Profile = type.ToString();
            _authorizedApp.IpVersion = app.IpVersion.ToString();
            _authorizedApp.Name = app.Name;
            _authorizedApp.Path = app.ProcessImageFileName;
            // The file id is derived from the image path using the platform id, so it has to be
            // computed after Path is set.
            _authorizedApp.FileId = _authorizedApp.Path.Sha256OsId(platformId);
            _authorizedApp.RemoteAddresses = app.RemoteAddresses;
            _authorizedApp.Scope = app.Scope.ToString();
            _authorizedApp.IsEnabled = app.Enabled;
        }

        internal void Store(WindowsFirewall windowsFirewall)
        {
            windowsFirewall.RealmObjects.Enqueue(_authorizedApp);
        }
    }
}
