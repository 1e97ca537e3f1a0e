// Stand-in for the part of the Vanara.PInvoke.NetApi32 package that this code calls (not served here):
// share, session, workstation-user and group queries against netapi32.dll.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using static Vanara.PInvoke.AdvApi32;

namespace Vanara.PInvoke
{
    public static partial class NetApi32
    {
        private const string Lib = "netapi32.dll";
        private const int MAX_PREFERRED_LENGTH = -1;
        private const int ERROR_MORE_DATA = 234;

        /// <summary>Share types (STYPE_*).</summary>
        [Flags]
        public enum STYPE : uint
        {
            STYPE_DISKTREE = 0,
            STYPE_PRINTQ = 1,
            STYPE_DEVICE = 2,
            STYPE_IPC = 3,
            STYPE_CLUSTER_FS = 0x02000000,
            STYPE_CLUSTER_SOFS = 0x04000000,
            STYPE_CLUSTER_DFS = 0x08000000,
            STYPE_TEMPORARY = 0x40000000,
            STYPE_SPECIAL = 0x80000000,
        }

        /// <summary>Share permissions (ACCESS_*), meaningful for share-level security only.</summary>
        [Flags]
        public enum ACCESS_PERMS : uint
        {
            ACCESS_NONE = 0,
            ACCESS_READ = 0x01,
            ACCESS_WRITE = 0x02,
            ACCESS_CREATE = 0x04,
            ACCESS_EXEC = 0x08,
            ACCESS_DELETE = 0x10,
            ACCESS_ATRIB = 0x20,
            ACCESS_PERM = 0x40,
            ACCESS_ALL = 0x7F,
        }

        /// <summary>How a user established a session (SESS_*).</summary>
        [Flags]
        public enum SESS : uint
        {
            SESS_NONE = 0,
            SESS_GUEST = 0x01,
            SESS_NOENCRYPTION = 0x02,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHARE_INFO_2
        {
            public string shi2_netname;
            public STYPE shi2_type;
            public string shi2_remark;
            public ACCESS_PERMS shi2_permissions;
            public uint shi2_max_uses;
            public uint shi2_current_uses;
            public string shi2_path;
            public string shi2_passwd;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SESSION_INFO_502
        {
            public string sesi502_cname;
            public string sesi502_username;
            public uint sesi502_num_opens;
            public uint sesi502_time;
            public uint sesi502_idle_time;
            public SESS sesi502_user_flags;
            public string sesi502_cltype_name;
            public string sesi502_transport;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WKSTA_USER_INFO_1
        {
            public string wkui1_username;
            public string wkui1_logon_domain;
            public string wkui1_oth_domains;
            public string wkui1_logon_server;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LOCALGROUP_USERS_INFO_0
        {
            public string lgrui0_name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct GROUP_INFO_2
        {
            public string grpi2_name;
            public string grpi2_comment;
            public uint grpi2_group_id;
            public GroupAttributes grpi2_attributes;
        }

        [DllImport(Lib)]
        private static extern int NetApiBufferFree(IntPtr Buffer);

        [DllImport(Lib, CharSet = CharSet.Unicode)]
        private static extern int NetShareEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen, out int entriesread, out int totalentries, ref int resume_handle);

        [DllImport(Lib, CharSet = CharSet.Unicode)]
        private static extern int NetSessionEnum(string servername, string UncClientName, string username, int level, out IntPtr bufptr, int prefmaxlen, out int entriesread, out int totalentries, ref int resume_handle);

        [DllImport(Lib, CharSet = CharSet.Unicode)]
        private static extern int NetWkstaUserGetInfo(string reserved, int level, out IntPtr bufptr);

        [DllImport(Lib, CharSet = CharSet.Unicode)]
        private static extern int NetUserGetGroups(string servername, string username, int level, out IntPtr bufptr, int prefmaxlen, out int entriesread, out int totalentries);

        [DllImport(Lib, CharSet = CharSet.Unicode)]
        private static extern int NetGroupGetInfo(string servername, string groupname, int level, out IntPtr bufptr);

        /// <summary>The information level of a structure: the number its name ends with (SHARE_INFO_2 is level 2).</summary>
        private static int LevelOf<T>()
        {
            var name = typeof(T).Name;
            var pos = name.LastIndexOf('_');
            return int.Parse(name.Substring(pos + 1));
        }

        private static void Check(int status)
        {
            if (status != 0)
                throw new Win32Exception(status);
        }

        /// <summary>Copies the entries out of a buffer the API allocated, then frees it.</summary>
        private static List<T> ReadAndFree<T>(IntPtr buffer, int count)
        {
            var list = new List<T>(Math.Max(count, 0));
            try
            {
                var size = Marshal.SizeOf<T>();
                for (var i = 0; i < count; i++)
                    list.Add(Marshal.PtrToStructure<T>(buffer + i * size));
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                    NetApiBufferFree(buffer);
            }
            return list;
        }

        /// <summary>The shares of a server (the local one for null).</summary>
        public static IEnumerable<T> NetShareEnum<T>(string servername = null, int level = -1) where T : struct
        {
            if (level == -1) level = LevelOf<T>();
            var result = new List<T>();
            var resume = 0;
            int status;
            do
            {
                status = NetShareEnum(servername, level, out var buffer, MAX_PREFERRED_LENGTH, out var read, out _, ref resume);
                if (status != 0 && status != ERROR_MORE_DATA)
                {
                    if (buffer != IntPtr.Zero) NetApiBufferFree(buffer);
                    Check(status);
                }
                result.AddRange(ReadAndFree<T>(buffer, read));
            } while (status == ERROR_MORE_DATA);
            return result;
        }

        /// <summary>The sessions on a server (the local one for null).</summary>
        public static IEnumerable<T> NetSessionEnum<T>(string servername = null, string UncClientName = null, string username = null, int level = -1) where T : struct
        {
            if (level == -1) level = LevelOf<T>();
            var result = new List<T>();
            var resume = 0;
            int status;
            do
            {
                status = NetSessionEnum(servername, UncClientName, username, level, out var buffer, MAX_PREFERRED_LENGTH, out var read, out _, ref resume);
                if (status != 0 && status != ERROR_MORE_DATA)
                {
                    if (buffer != IntPtr.Zero) NetApiBufferFree(buffer);
                    Check(status);
                }
                result.AddRange(ReadAndFree<T>(buffer, read));
            } while (status == ERROR_MORE_DATA);
            return result;
        }

        /// <summary>About the user logged on to this workstation.</summary>
        public static T NetWkstaUserGetInfo<T>(int level = -1) where T : struct
        {
            if (level == -1) level = LevelOf<T>();
            Check(NetWkstaUserGetInfo(null, level, out var buffer));
            return ReadAndFree<T>(buffer, 1)[0];
        }

        /// <summary>The global groups a user belongs to.</summary>
        public static IEnumerable<T> NetUserGetGroups<T>(string servername, string username, int level = -1) where T : struct
        {
            if (level == -1) level = LevelOf<T>();
            var status = NetUserGetGroups(servername, username, level, out var buffer, MAX_PREFERRED_LENGTH, out var read, out _);
            if (status != 0)
            {
                if (buffer != IntPtr.Zero) NetApiBufferFree(buffer);
                Check(status);
            }
            return ReadAndFree<T>(buffer, read);
        }

        /// <summary>About a global group.</summary>
        public static T NetGroupGetInfo<T>(string servername, string groupname, int level = -1) where T : struct
        {
            if (level == -1) level = LevelOf<T>();
            Check(NetGroupGetInfo(servername, groupname, level, out var buffer));
            return ReadAndFree<T>(buffer, 1)[0];
        }
    }
}
