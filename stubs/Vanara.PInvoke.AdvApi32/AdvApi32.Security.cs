// Stand-in for the part of the Vanara.PInvoke.AdvApi32 package that this code calls (not served here):
// security enumerations.
using System;

namespace Vanara.PInvoke
{
    public static partial class AdvApi32
    {
        /// <summary>Type of a security identifier (SID_NAME_USE).</summary>
        public enum SID_NAME_USE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer,
            SidTypeLabel,
            SidTypeLogonSession,
        }

        /// <summary>Attributes of a group (SE_GROUP_*).</summary>
        [Flags]
        public enum GroupAttributes : uint
        {
            SE_GROUP_MANDATORY = 0x00000001,
            SE_GROUP_ENABLED_BY_DEFAULT = 0x00000002,
            SE_GROUP_ENABLED = 0x00000004,
            SE_GROUP_OWNER = 0x00000008,
            SE_GROUP_USE_FOR_DENY_ONLY = 0x00000010,
            SE_GROUP_INTEGRITY = 0x00000020,
            SE_GROUP_INTEGRITY_ENABLED = 0x00000040,
            SE_GROUP_RESOURCE = 0x20000000,
            SE_GROUP_LOGON_ID = 0xC0000000,
        }
    }
}
