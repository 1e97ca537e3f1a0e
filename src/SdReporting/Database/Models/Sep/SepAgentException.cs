/*
 * Stores one agent exception as a Realm object that keeps its owner, actions, exception kind and
 * protection technology as strings. Read-only properties turn each string into an enum through
 * SdConvert.GetEnum on every read. The nested Enums class holds those enums, and several of them
 * give a second name to an existing value. The objects in the sibling files link to this one and
 * read their shared fields through it.
 */
using Diag.Lib;

using Realms;

using System.Diagnostics.CodeAnalysis;

using static Diag.Database.Models.Sep.SepAgentException.Enums;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Preserve with AllMembers keeps every member, including the get-only enum views, from being
    /// stripped by a linker.
    /// </summary>
    [Preserve(AllMembers = true, Conditional = false)]
    [SuppressMessage(category: "ReSharper", checkId: "ClassNeverInstantiated.Local")]
    public sealed class SepAgentException : RealmObject
    {
        public string Owner { get; set; }

        /// <summary>
        /// This property is get-only, so Realm does not persist it; the stored value is the Owner
        /// string, which is converted again each time this is read.
        /// </summary>
        public OwnerType OwnerType => SdConvert.GetEnum<OwnerType>(Owner);

        public string FirstAction { get; set; }

        public string FirstActionStr { get; set; }

        public ActionType FirstActionType => SdConvert.GetEnum<ActionType>(FirstAction);

        public string SecondAction { get; set; }

        public string SecondActionStr { get; set; }

        public ActionType SecondActionType => SdConvert.GetEnum<ActionType>(SecondAction);

        public string Exception { get; set; }

        public ExceptionType ExceptionType => SdConvert.GetEnum<ExceptionType>(Exception);

        public string ProtectionTechnology { get; set; }

        public string ProtectionTechnologyStr { get; set; }

        public ProtectionTechnologyType ProtectionTechnologyType => SdConvert.GetEnum<ProtectionTechnologyType>(ProtectionTechnology);

        public string Description { get; set; }

        // ReSharper disable UnusedMember.Global
        public class Enums
        {
            public enum ActionType
            {
                Block,

                Ignore,

                LogOnly,

                Prompt,

                Quarantine,

                Remove,

                TerminateProcess,

                // ReSharper disable once InconsistentNaming
                Unknown,
                // Names the callers use for the same actions.
                Terminate = TerminateProcess,
                /// <summary>
                /// An alias shares the number of its target, so Terminate and TerminateProcess are
                /// both 6, and UnknownValue and Unknown are both 7.
                /// </summary>
                UnknownValue = Unknown,
            }

            public enum ExceptionType
            {
                Certificate,

                Directory,

                DnsHostFile,

                FileExtension,

                FileHash,

                FileName,

                UrlDomain,
                // Name the callers use for the same type.
                DnsHost = DnsHostFile,
            }

            public enum OwnerType
            {
                Admin,

                User,
                System,
            }

            public enum ProtectionTechnologyType
            {
                DnsHostFile,

                Hpp,

                Risk,

                TamperProtection,

                // ReSharper disable once InconsistentNaming
                Unknown,
                /// <summary>
                /// Sonar comes after Unknown, so Unknown is 4 and Sonar is 5; the aliases below
                /// reuse 0, 2 and 4.
                /// </summary>
                Sonar,
                // Names the callers use for the same technologies.
                DnsHostFileChange = DnsHostFile,
                SecurityRiskScans = Risk,
                UnknownValue = Unknown,
            }
        }
        // ReSharper restore UnusedMember.Global
    }
}
