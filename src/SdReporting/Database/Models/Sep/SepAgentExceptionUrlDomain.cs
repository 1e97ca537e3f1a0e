/*
 * Keeps a URL domain tied to a SepAgentException as a Realm object. Getters read that exception's
 * owner, action and protection technology values through to the caller.
 * SepAgentExceptionUrlDomainCache holds the domain and a cache of the exception. Its Create makes
 * a new unmanaged SepAgentExceptionUrlDomain, with the exception built from that cache.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true)]
    public sealed partial class SepAgentExceptionUrlDomain : RealmObject
    {
        #region Properties

        [PropertyChanged.DoNotNotify]
        public string UrlDomain { get; set; }

        [PropertyChanged.DoNotNotify]
        public SepAgentException SepAgentException { get; set; }

        /// <summary>
        /// Each forwarded getter dereferences SepAgentException, so reading any of them throws when
        /// no exception is linked.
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
        public SepAgentExceptionUrlDomain()
        { InitProperties(); }
    }

    public sealed partial class SepAgentExceptionUrlDomainCache : IRealmObjectCache
    {
        public string UrlDomain { get; set; }
        public SepAgentExceptionCache SepAgentException { get; set; }

        public RealmObject Create()
        {
            var realmObject = new SepAgentExceptionUrlDomain
            {
                UrlDomain = UrlDomain,
                SepAgentException = SepAgentException?.Create() as SepAgentException
            };

            return realmObject;
        }
    }
}
