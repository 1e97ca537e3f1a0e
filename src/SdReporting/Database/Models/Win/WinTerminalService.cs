/*
 * Stores a Windows terminal services snapshot as a Realm object, holding the mode and session as
 * strings plus four setting flags, with the mode parsed into ModeType on read.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    [Preserve(AllMembers = true)]
    public sealed class WinTerminalService : RealmObject
    {
        [DoNotNotify]
        public string Mode { get; set; }
        /// <summary>
        /// Not persisted; parsed from Mode on each access.
        /// </summary>
        public Enums.ModeType ModeType => SdConvert.GetEnum<Enums.ModeType>(Mode);

        [DoNotNotify]
        public string Session { get; set; }

        // Settings
        [DoNotNotify]
        public bool IsLoginEnabled { get; set; }
        [DoNotNotify]
        public bool IsDenyTsConnections { get; set; }
        [DoNotNotify]
        public bool IsDeleteTempDirsOnExit { get; set; }
        [DoNotNotify]
        public bool IsPerSessionTempDir { get; set; }

        public class Enums
        {
            public enum ModeType
            {
                NotAvailable,
                RemoteDesktop,
                ApplicationServer
            }
        }
    }
}
