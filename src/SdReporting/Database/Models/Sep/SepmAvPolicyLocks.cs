/*
 * Holds a flat set of lock settings as a Realm object, one string property per setting, with no
 * methods, so callers interpret the strings.
 */
using MongoDB.Bson;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Preserve with AllMembers keeps every property when the linker trims unused members, so
    /// Realm's schema still finds them.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class SepmAvPolicyLocks : RealmObject
    {
        /// <summary>
        /// DoNotNotify leaves Id and Name out of the woven change notifications; without a
        /// PrimaryKey attribute, Realm does not enforce Id as unique.
        /// </summary>
        [DoNotNotify]
        public string Id { get; set; }


        [DoNotNotify]
        public string Name { get; set; }

        /// <summary>
        /// Each setting is a string, so an unset value stays null instead of a default.
        /// </summary>
        public string LockEnableFileAp { get; set; }

        public string LockBlockSecurityRiskInstall { get; set; }

        public string LockScanSecurityRisks { get; set; }

        public string LockFileTypes { get; set; }


        public string LockForLeaveAloneDeleteInfectedOnCreate { get; set; }

        public string LockPreserveFileTimes { get; set; }

        public string LockScanFilesOpenedForBackup { get; set; }

        public string LockWhenToScanFiles { get; set; }

        public string LockEnableSafeProcessExclusion { get; set; }

        public string LockBloodhoundOptions { get; set; }

        public string LockEnableCDRom { get; set; }


        public string LockEnableFloppyDrive { get; set; }

        public string LockEnableNetworkDrive { get; set; }

        public string LockCheckForBootVirus { get; set; }
        public string LockBackUpFileBeforeRepair { get; set; }

        public string LockStopServicesAutomatically { get; set; }

        public string LockTerminateProcessesAutomatically { get; set; }
        public string LockDisplayApResults { get; set; }

        public string LockDisplayNotification { get; set; }

        public string LockCheckFloppyWhenOSDown { get; set; }

        public string LockEnableApAutomatically { get; set; }
        public string LockWhenToLoadAp { get; set; }

        public string LockWhenToReloadAp { get; set; }

        public string LockEnableFileCache { get; set; }

        public string LockRiskTracerOptions { get; set; }

    }


}
