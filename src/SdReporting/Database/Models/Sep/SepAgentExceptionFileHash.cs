/*
 * Holds a file hash entry of a SepAgentException in Realm: the hash text, a file size, a Guid
 * string and the owning exception. The exception's owner, action and protection values are
 * forwarded by read-only getters. SepAgentExceptionFileHashCache carries the same four values
 * outside Realm. Its Create turns them into a new unmanaged SepAgentExceptionFileHash and builds
 * the linked exception from its own cache.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true)]
    public sealed partial class SepAgentExceptionFileHash : RealmObject
    {
        #region Properties

        [PropertyChanged.DoNotNotify]
        public string FileHash { get; set; }

        [PropertyChanged.DoNotNotify]
        public int FileSize { get; set; }

        [PropertyChanged.DoNotNotify]
        public string Guid { get; set; }

        [PropertyChanged.DoNotNotify]
        public SepAgentException SepAgentException { get; set; }

        /// <summary>
        /// These are computed on each read from the linked exception and are not persisted; reading
        /// any of them while SepAgentException is unset throws.
        /// </summary>
        public string Owner => SepAgentException.Owner;
        public SepAgentException.Enums.OwnerType OwnerType => SepAgentException.OwnerType;
        public string FirstAction => SepAgentException.FirstAction;
        public string FirstActionStr => SepAgentException.FirstActionStr;
        public SepAgentException.Enums.ActionType FirstActionType => SepAgentException.FirstActionType;
        public string SecondAction => SepAgentException.SecondAction;
        public string SecondActionStr => SepAgentException.SecondActionStr;
        public SepAgentException.Enums.ActionType SecondActionType => SepAgentException.SecondActionType;
        public string ProtectionTechnologyStr => SepAgentException.ProtectionTechnologyStr;

        #endregion

        partial void InitProperties();

        [Preserve]
        public SepAgentExceptionFileHash()
        { InitProperties(); }
    }

    public sealed partial class SepAgentExceptionFileHashCache : IRealmObjectCache
    {
        public string FileHash { get; set; }
        public int FileSize { get; set; }
        public string Guid { get; set; }
        public SepAgentExceptionCache SepAgentException { get; set; }

        public RealmObject Create()
        {
            var realmObject = new SepAgentExceptionFileHash
            {
                FileHash = FileHash,
                FileSize = FileSize,
                Guid = Guid,
                SepAgentException = SepAgentException?.Create() as SepAgentException
            };

            return realmObject;
        }
    }
}
