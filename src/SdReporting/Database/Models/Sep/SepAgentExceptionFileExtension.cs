/*
 * Stores a file extension's threat name, linked to a SepAgentException, as a Realm object. It
 * exposes that exception's owner, action and protection technology values through read-only
 * pass-through getters. SepAgentExceptionFileExtensionCache holds the same two values as plain
 * properties. Its Create builds a new, unmanaged SepAgentExceptionFileExtension from them and
 * turns the nested exception cache into a SepAgentException first.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true)]
    public sealed partial class SepAgentExceptionFileExtension : RealmObject
    {
        #region Properties

        [PropertyChanged.DoNotNotify]
        public SepAgentException SepAgentException { get; set; }

        [PropertyChanged.DoNotNotify]
        public string ThreatName { get; set; }

        /// <summary>
        /// These getters read straight through SepAgentException and store nothing, so they need
        /// the link to be set; with a null link, reading any of them throws.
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
        public SepAgentExceptionFileExtension()
        { InitProperties(); }
    }

    public sealed partial class SepAgentExceptionFileExtensionCache : IRealmObjectCache
    {
        public SepAgentExceptionCache SepAgentException { get; set; }
        public string ThreatName { get; set; }

        public RealmObject Create()
        {
            var realmObject = new SepAgentExceptionFileExtension
            {
                SepAgentException = SepAgentException?.Create() as SepAgentException,
                ThreatName = ThreatName
            };

            return realmObject;
        }

        partial void InitProperties();

        public SepAgentExceptionFileExtensionCache()
        { InitProperties(); }
    }
}
