// Stand-in for the part of the Vanara.Security package that this code calls (not served here):
// the local security policy (LSA) queries of Vanara.Security.AccessControl.SystemSecurity.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using static Vanara.PInvoke.AdvApi32;

namespace Vanara.Security.AccessControl
{
    /// <summary>Privileges and logon rights of the local security policy.</summary>
    public enum SystemPrivilege
    {
        AssignPrimaryToken,
        Audit,
        Backup,
        BatchLogon,
        ChangeNotify,
        CreateGlobal,
        CreatePageFile,
        CreatePermanent,
        CreateSymbolicLink,
        CreateToken,
        Debug,
        DelegateSessionUserImpersonate,
        DenyBatchLogon,
        DenyInteractiveLogon,
        DenyNetworkLogon,
        DenyRemoteInteractiveLogon,
        DenyServiceLogon,
        EnableDelegation,
        Impersonate,
        IncreaseBasePriority,
        IncreaseQuota,
        IncreaseWorkingSet,
        InteractiveLogon,
        LoadDriver,
        LockMemory,
        MachineAccount,
        ManageVolume,
        NetworkLogon,
        ProfileSingleProcess,
        Relabel,
        RemoteInteractiveLogon,
        RemoteShutdown,
        Restore,
        Security,
        ServiceLogon,
        Shutdown,
        SyncAgent,
        SystemEnvironment,
        SystemProfile,
        SystemTime,
        TakeOwnership,
        TimeZone,
        TrustedComputerBase,
        TrustedCredentialManagerAccess,
        Undock,
    }

    /// <summary>An open handle to the local security policy.</summary>
    public class SystemSecurity : IDisposable
    {
        private IntPtr _policy;

        private const uint POLICY_VIEW_LOCAL_INFORMATION = 0x00000001;
        private const uint POLICY_LOOKUP_NAMES = 0x00000800;
        private const uint STATUS_NO_MORE_ENTRIES = 0x8000001A;
        private const uint STATUS_NONE_MAPPED = 0xC0000073;
        private const uint STATUS_SOME_NOT_MAPPED = 0x00000107;

        /// <summary>Opens the policy of the local machine for reading accounts and rights.</summary>
        public SystemSecurity()
        {
            var attributes = new LSA_OBJECT_ATTRIBUTES { Length = Marshal.SizeOf<LSA_OBJECT_ATTRIBUTES>() };
            Check(LsaOpenPolicy(IntPtr.Zero, ref attributes, POLICY_VIEW_LOCAL_INFORMATION | POLICY_LOOKUP_NAMES, out _policy));
        }

        /// <summary>An account as the policy resolves a SID.</summary>
        public class SystemAccountInfo
        {
            public SecurityIdentifier Sid { get; internal set; }
            public string Domain { get; internal set; }
            public string Name { get; internal set; }
            public SID_NAME_USE SidType { get; internal set; }
        }

        /// <summary>The accounts that hold a privilege or right; empty when none does.</summary>
        public IEnumerable<SecurityIdentifier> EnumerateAccountsWithRight(SystemPrivilege privilege)
        {
            var right = new LSA_UNICODE_STRING(PrivilegeName(privilege));
            try
            {
                var status = LsaEnumerateAccountsWithUserRight(_policy, ref right, out var buffer, out var count);
                if (status == STATUS_NO_MORE_ENTRIES)
                    return Array.Empty<SecurityIdentifier>();
                Check(status);

                var result = new List<SecurityIdentifier>(count);
                try
                {
                    for (var i = 0; i < count; i++)
                    {
                        // LSA_ENUMERATION_INFORMATION is a single PSID.
                        var psid = Marshal.ReadIntPtr(buffer, i * IntPtr.Size);
                        result.Add(new SecurityIdentifier(psid));
                    }
                }
                finally
                {
                    LsaFreeMemory(buffer);
                }
                return result;
            }
            finally
            {
                right.Dispose();
            }
        }

        /// <summary>Resolves SIDs to accounts. SIDs that cannot be mapped come back with SidType Unknown.</summary>
        public IEnumerable<SystemAccountInfo> GetAccountInfo(bool localSidsOnly, bool preferInternetNames, params SecurityIdentifier[] sids)
        {
            if (sids == null || sids.Length == 0)
                return Array.Empty<SystemAccountInfo>();

            var handles = new GCHandle[sids.Length];
            var pointers = new IntPtr[sids.Length];
            try
            {
                for (var i = 0; i < sids.Length; i++)
                {
                    var bytes = new byte[sids[i].BinaryLength];
                    sids[i].GetBinaryForm(bytes, 0);
                    handles[i] = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                    pointers[i] = handles[i].AddrOfPinnedObject();
                }

                uint options = (localSidsOnly ? 0x80000000u : 0) | (preferInternetNames ? 0x40000000u : 0);
                var status = LsaLookupSids2(_policy, options, sids.Length, pointers, out var domainsPtr, out var namesPtr);
                try
                {
                    if (status != 0 && status != STATUS_SOME_NOT_MAPPED && status != STATUS_NONE_MAPPED)
                        Check(status);

                    var result = new List<SystemAccountInfo>(sids.Length);
                    var domains = ReadDomains(domainsPtr);
                    var nameSize = Marshal.SizeOf<LSA_TRANSLATED_NAME>();
                    for (var i = 0; i < sids.Length; i++)
                    {
                        var info = new SystemAccountInfo { Sid = sids[i], SidType = SID_NAME_USE.SidTypeUnknown };
                        if (namesPtr != IntPtr.Zero)
                        {
                            var name = Marshal.PtrToStructure<LSA_TRANSLATED_NAME>(namesPtr + i * nameSize);
                            info.SidType = name.Use;
                            info.Name = name.Name.ToString();
                            if (name.DomainIndex >= 0 && name.DomainIndex < domains.Count)
                                info.Domain = domains[name.DomainIndex];
                        }
                        result.Add(info);
                    }
                    return result;
                }
                finally
                {
                    if (domainsPtr != IntPtr.Zero) LsaFreeMemory(domainsPtr);
                    if (namesPtr != IntPtr.Zero) LsaFreeMemory(namesPtr);
                }
            }
            finally
            {
                foreach (var handle in handles)
                    if (handle.IsAllocated) handle.Free();
            }
        }

        private static List<string> ReadDomains(IntPtr domainsPtr)
        {
            var domains = new List<string>();
            if (domainsPtr == IntPtr.Zero)
                return domains;

            var list = Marshal.PtrToStructure<LSA_REFERENCED_DOMAIN_LIST>(domainsPtr);
            var size = Marshal.SizeOf<LSA_TRUST_INFORMATION>();
            for (var i = 0; i < list.Entries; i++)
                domains.Add(Marshal.PtrToStructure<LSA_TRUST_INFORMATION>(list.Domains + i * size).Name.ToString());
            return domains;
        }

        /// <summary>The policy's name of a privilege or right, e.g. SeDebugPrivilege.</summary>
        private static string PrivilegeName(SystemPrivilege privilege)
        {
            switch (privilege)
            {
                case SystemPrivilege.BatchLogon: return "SeBatchLogonRight";
                case SystemPrivilege.DenyBatchLogon: return "SeDenyBatchLogonRight";
                case SystemPrivilege.DenyInteractiveLogon: return "SeDenyInteractiveLogonRight";
                case SystemPrivilege.DenyNetworkLogon: return "SeDenyNetworkLogonRight";
                case SystemPrivilege.DenyRemoteInteractiveLogon: return "SeDenyRemoteInteractiveLogonRight";
                case SystemPrivilege.DenyServiceLogon: return "SeDenyServiceLogonRight";
                case SystemPrivilege.InteractiveLogon: return "SeInteractiveLogonRight";
                case SystemPrivilege.NetworkLogon: return "SeNetworkLogonRight";
                case SystemPrivilege.RemoteInteractiveLogon: return "SeRemoteInteractiveLogonRight";
                case SystemPrivilege.ServiceLogon: return "SeServiceLogonRight";
                case SystemPrivilege.CreatePageFile: return "SeCreatePagefilePrivilege";
                case SystemPrivilege.SystemTime: return "SeSystemtimePrivilege";
                case SystemPrivilege.TrustedComputerBase: return "SeTcbPrivilege";
                case SystemPrivilege.TrustedCredentialManagerAccess: return "SeTrustedCredManAccessPrivilege";
                default: return "Se" + privilege + "Privilege";
            }
        }

        private static void Check(uint ntStatus)
        {
            if (ntStatus != 0)
                throw new Win32Exception(LsaNtStatusToWinError(ntStatus));
        }

        public void Dispose()
        {
            if (_policy != IntPtr.Zero)
            {
                LsaClose(_policy);
                _policy = IntPtr.Zero;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr ObjectName;
            public uint Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_UNICODE_STRING : IDisposable
        {
            public ushort Length;
            public ushort MaximumLength;
            public IntPtr Buffer;

            public LSA_UNICODE_STRING(string s)
            {
                Length = (ushort) (s.Length * 2);
                MaximumLength = (ushort) (Length + 2);
                Buffer = Marshal.StringToHGlobalUni(s);
            }

            public override string ToString() =>
                Buffer == IntPtr.Zero ? null : Marshal.PtrToStringUni(Buffer, Length / 2);

            public void Dispose()
            {
                if (Buffer != IntPtr.Zero) Marshal.FreeHGlobal(Buffer);
                Buffer = IntPtr.Zero;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_TRANSLATED_NAME
        {
            public SID_NAME_USE Use;
            public LSA_UNICODE_STRING Name;
            public int DomainIndex;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_TRUST_INFORMATION
        {
            public LSA_UNICODE_STRING Name;
            public IntPtr Sid;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_REFERENCED_DOMAIN_LIST
        {
            public int Entries;
            public IntPtr Domains;
        }

        [DllImport("advapi32.dll")]
        private static extern uint LsaOpenPolicy(IntPtr SystemName, ref LSA_OBJECT_ATTRIBUTES ObjectAttributes, uint DesiredAccess, out IntPtr PolicyHandle);

        [DllImport("advapi32.dll")]
        private static extern uint LsaEnumerateAccountsWithUserRight(IntPtr PolicyHandle, ref LSA_UNICODE_STRING UserRight, out IntPtr Buffer, out int CountReturned);

        [DllImport("advapi32.dll")]
        private static extern uint LsaLookupSids2(IntPtr PolicyHandle, uint LookupOptions, int Count, IntPtr[] Sids, out IntPtr ReferencedDomains, out IntPtr Names);

        [DllImport("advapi32.dll")]
        private static extern uint LsaFreeMemory(IntPtr Buffer);

        [DllImport("advapi32.dll")]
        private static extern uint LsaClose(IntPtr ObjectHandle);

        [DllImport("advapi32.dll")]
        private static extern int LsaNtStatusToWinError(uint Status);
    }
}
