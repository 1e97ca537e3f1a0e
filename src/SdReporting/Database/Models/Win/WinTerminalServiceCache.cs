/*
 * Holds six terminal-service settings as plain properties, and Create copies each of them into a
 * new WinTerminalService Realm object; the result is not added to any realm here.
 */
using Realms;

namespace Diag.Database.Models.Win
{
	public sealed class WinTerminalServiceCache : IRealmObjectCache
	{
		public string Mode { get; set; }
		public string Session { get; set; }
		public bool IsLoginEnabled { get; set; }
		public bool IsDenyTsConnections { get; set; }
		public bool IsDeleteTempDirsOnExit { get; set; }
		public bool IsPerSessionTempDir { get; set; }

		public RealmObject Create() => new WinTerminalService
		{
			Mode = Mode,
			Session = Session,
			IsLoginEnabled = IsLoginEnabled,
			IsDenyTsConnections = IsDenyTsConnections,
			IsPerSessionTempDir = IsPerSessionTempDir,
			IsDeleteTempDirsOnExit = IsDeleteTempDirsOnExit
		};
	}
}
