using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace BriroZa.Sandbox
{
    /// <summary>One entry of the grant journal, describing a temporary grant the
    /// runner added so that it can be revoked later.</summary>
    internal sealed class GrantJournalRecord
    {
        /// <summary>
        /// Op and Id default to empty rather than null.
        /// </summary>
        public string Op { get; set; } = string.Empty;

        public string Id { get; set; } = string.Empty;

        public string Path { get; set; }

        public bool IsDirectory { get; set; }

        public string Sid { get; set; }

        /// <summary>
        /// Rights, Inheritance and Propagation are stored as raw integer values of the access
        /// rule's enums.
        /// </summary>
        public int Rights { get; set; }

        public int Inheritance { get; set; }

        public int Propagation { get; set; }

        /// <summary>
        /// The explicit allow mask the SID held before this grant was added, less the rights of
        /// the other grants then outstanding for the SID on the path.
        /// </summary>
        public int PreExistingMask { get; set; }

        /// <summary>
        /// OwnerPid together with OwnerStartTicks identifies the owning process even if its id is
        /// later reused.
        /// </summary>
        public int OwnerPid { get; set; }

        public long OwnerStartTicks { get; set; }

        public string Kind { get; set; }

        public string TimestampUtc { get; set; }
    }
}
