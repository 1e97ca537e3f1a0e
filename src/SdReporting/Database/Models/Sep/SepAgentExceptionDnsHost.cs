/*
 * Stores a DNS host exception as a threat name plus a link to the shared SepAgentException. The
 * parent's owner, actions and protection technology string are exposed as get-only pass-throughs,
 * which Realm does not persist.
 */
using static Diag.Database.Models.Sep.SepAgentException.Enums;

using Realms;

using System.Diagnostics.CodeAnalysis;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true, Conditional = false)]
    [SuppressMessage(category: "ReSharper", checkId: "ClassNeverInstantiated.Local")]
    public sealed class SepAgentExceptionDnsHost : RealmObject
    {
        /// <summary>
        /// The pass-throughs below dereference this link, so it must be set before any of them is
        /// read.
        /// </summary>
        public SepAgentException SepAgentException { get; set; }

        public string ThreatName { get; set; }

        // ReSharper disable UnusedMember.Global

        public string Owner => SepAgentException.Owner;

        public SepAgentException.Enums.OwnerType OwnerType => SepAgentException.OwnerType;

        public string FirstAction => SepAgentException.FirstAction;

        public string FirstActionStr => SepAgentException.FirstActionStr;

        public ActionType FirstActionType => SepAgentException.FirstActionType;

        public string SecondAction => SepAgentException.SecondAction;

        public string SecondActionStr => SepAgentException.SecondActionStr;

        public ActionType SecondActionType => SepAgentException.SecondActionType;

        public string ProtectionTechnologyStr => SepAgentException.ProtectionTechnologyStr;

        // ReSharper restore UnusedMember.Global
    }
}
