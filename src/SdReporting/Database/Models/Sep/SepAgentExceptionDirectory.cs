/*
 * Stores a directory exception as a directory name, a flag for whether subdirectories are excluded
 * and an extension list, plus a link to the shared SepAgentException. Owner, actions and
 * protection technology are not stored here; the get-only properties read them through that link,
 * so they follow any change to the linked object.
 */
using static Diag.Database.Models.Sep.SepAgentException.Enums;

using Realms;

using System.Diagnostics.CodeAnalysis;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true, Conditional = false)]
    [SuppressMessage(category: "ReSharper", checkId: "ClassNeverInstantiated.Local")]
    public sealed class SepAgentExceptionDirectory : RealmObject
    {
        public string DirectoryName { get; set; }

        public bool IsSubDirsExcluded { get; set; }

        public string ExtensionList { get; set; }

        /// <summary>
        /// Must be set before any pass-through property below is read, since each of them
        /// dereferences it.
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
