/*
 * Stores a certificate exception as an issuer, a signer and two thumbprints, plus a link to the
 * SepAgentException that carries the owner, actions and protection technology. The get-only
 * properties below the link read those shared values through it instead of storing copies, and
 * Realm does not persist them.
 */
using static Diag.Database.Models.Sep.SepAgentException.Enums;

using Realms;

using System.Diagnostics.CodeAnalysis;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true, Conditional = false)]
    [SuppressMessage(category: "ReSharper", checkId: "ClassNeverInstantiated.Local")]
    public sealed class SepAgentExceptionCertificate : RealmObject
    {
        public string Issuer { get; set; }

        public string Sha1Thumbprint { get; set; }

        public string Sha256Thumbprint { get; set; }

        public string Signer { get; set; }

        /// <summary>
        /// Each pass-through property below dereferences this link, so it must be set before any of
        /// them is read.
        /// </summary>
        public SepAgentException SepAgentException { get; set; }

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
