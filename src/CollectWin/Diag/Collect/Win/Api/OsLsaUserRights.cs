/*
 * Records, for each Windows user right in a fixed table, which accounts hold it and whether the
 * current user holds it directly or through a group. OnExecute first captures the current token's
 * user SID and group SIDs, which IsUserSid later compares against. It then asks the local security
 * policy, through Vanara's SystemSecurity, for the accounts holding each right. Rights with no
 * accounts go to NoUsers; otherwise the accounts are resolved, checked against the current user
 * and written by UsersRight as one row per account plus one row for the right. Failures are logged
 * per right, so the remaining rights are still collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using Vanara.Security.AccessControl;

namespace Diag.Collect.Win.Api
{
    public class OsLsaUserRights : DbWriteCmd
    {
        /// <summary>
        /// Maps each privilege to be queried to the text stored as its Description; only privileges
        /// listed here are collected, and the enum value's name becomes the Name column.
        /// </summary>
        static Dictionary<SystemPrivilege, string> _rights = new Dictionary<SystemPrivilege, string>
        {
            {SystemPrivilege.TrustedComputerBase,        "Act as part of the operating system"},
            {SystemPrivilege.MachineAccount,   "Add workstations to domain"},
            {SystemPrivilege.IncreaseQuota,        "Adjust memory quotas for a process"},
            {SystemPrivilege.Backup,        "Backup files and directories"},
            {SystemPrivilege.ChangeNotify, "Bypass traverse checking"},
            {SystemPrivilege.SystemTime,      "Change the system time"},
            {SystemPrivilege.CreatePageFile,        "Create a pagefile"},
            {SystemPrivilege.CreateToken,        "Create a token object"},
            {SystemPrivilege.CreatePermanent,        "Create permanent shared objects"},
            {SystemPrivilege.Debug,        "Debug programs"},
            {SystemPrivilege.EnableDelegation,        "Enable computer and user accounts to be trusted for delegation"},
            {SystemPrivilege.RemoteShutdown,        "Force shutdown from a remote system"},
            {SystemPrivilege.Audit,        "Generate security audits"},
            {SystemPrivilege.IncreaseBasePriority,        "Increase scheduling priority"},
            {SystemPrivilege.LoadDriver,        "Load and unload device drivers"},
            {SystemPrivilege.LockMemory,        "Lock pages in memory"},
            {SystemPrivilege.SystemEnvironment,        "Modify firmware environment values"},
            {SystemPrivilege.ManageVolume,        "Perform volume maintenance tasks"},
            {SystemPrivilege.ProfileSingleProcess,        "Profile single process"},
            {SystemPrivilege.SystemProfile,        "Profile system performance"},
            {SystemPrivilege.Undock,        "Remove computer from docking station"},
            {SystemPrivilege.AssignPrimaryToken,        "Replace a process level token"},
            {SystemPrivilege.Restore,        "Restore files and directories"},
            {SystemPrivilege.Shutdown,        "Shut down the system"},
            {SystemPrivilege.SyncAgent,        "Synchronize directory service data"},
            {SystemPrivilege.TakeOwnership,        "Take ownership of files or other objects"},
            {SystemPrivilege.Security,        "Manage auditing and security log"},
            {SystemPrivilege.NetworkLogon,        "Access this computer from the network"},
            {SystemPrivilege.RemoteInteractiveLogon,        "Remote interactive logon"},
            {SystemPrivilege.InteractiveLogon,        "Allow to logon interactively"},
            {SystemPrivilege.DenyNetworkLogon,        "Deny access to this computer from the network"},
            {SystemPrivilege.DenyBatchLogon,        "Deny logon as a batch job"},
            {SystemPrivilege.DenyServiceLogon,        "Deny logon as a service"},
            {SystemPrivilege.DenyInteractiveLogon,        "Deny logon locally"},
            {SystemPrivilege.DenyRemoteInteractiveLogon, "Deny logon through Terminal Services"},
            {SystemPrivilege.BatchLogon,        "Log on as a batch job"},
            {SystemPrivilege.ServiceLogon,        "Log on as a service"},
            {SystemPrivilege.CreateGlobal,        "Create global objects"},
            {SystemPrivilege.CreateSymbolicLink,        "Create symbolic links"},
            {SystemPrivilege.DelegateSessionUserImpersonate,        "Delegate session using user impersonation"},
            {SystemPrivilege.Impersonate,        "Impersonate a client after authentication"},
            {SystemPrivilege.IncreaseWorkingSet,        "Increase a process working set"},
            {SystemPrivilege.Relabel,        "Modify an object label"},
            {SystemPrivilege.TimeZone,        "Change the time zone"},
            {SystemPrivilege.TrustedCredentialManagerAccess,        "Access Credential Manager as a trusted caller"}
        };

        /// <summary>
        /// Both fields are filled at the start of OnExecute before any right is checked, and
        /// IsUserSid reads them for every account it examines.
        /// </summary>
        private string _userSid;
        private List<IdentityReference> _userGroups;

        public override string NameSpace { get => new ObjectName().Namespace; }

        protected override string InitialTitle => "Collecting Lsa User Rights";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                _userSid = WindowsIdentity.GetCurrent().User?.Value;
                _userGroups = WindowsIdentity.GetCurrent().Groups?.ToList();

                // Disposed when OnExecute returns, after all rights have been processed.
                using var systemSecurity = new SystemSecurity();
                
                foreach (var pair in _rights)
                {
                    // Each right has its own try block, so an exception for one right is logged
                    // and the loop moves on to the next.
                    try
                    {
                        // An empty enumeration means no account holds the right, which NoUsers
                        // records without any account lookup.
                        var sids = systemSecurity.EnumerateAccountsWithRight(pair.Key).ToArray();
                        if (sids.Length == 0)
                        {                         
                            NoUsers(pair.Key.ToString(), pair.Value, message);
                            continue;
                        }

                        // Resolves the SIDs to account records carrying name, domain and SID type,
                        // which GetUsername and IsUserSid rely on.
                        var accountInfos = systemSecurity.GetAccountInfo(false, true, sids).ToList();
                        accountInfos.Reverse();  // For tree diagramming, inject in "flipped" order

                        var isRightCurrentUser = IsRightCurentUser(accountInfos);

                        // The right's enum name is passed as the stored Name, and the table text
                        // is passed as the Description.
                        UsersRight(pair.Key.ToString(), pair.Value, isRightCurrentUser, accountInfos, message);
                    }
                    catch (ArgumentException ex)
                    {
                        // 2147024809 - "LookupAccountSid failed because one or more accounts are not
                        // in the target type SidTypeUser, SidTypeGroup, SidTypeWellKnownGroup or SidTypeComputer"
                        // Looks like this happens for privilages like [Access this computer from the network] containing only computer (this PC) as working machine
                        // still a machine is not in any other category so we skip it completly and log only as Information
                        LogType type = ex.HResult == -2147024809 ? LogType.Info : LogType.Exception;
                        ex.LogDatabase(this, new ObjectName(), type,
                            $"privilege: {pair.Key}, Description: {pair.Value}", logInProgress: false);
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        // Win32 failures log the native error code together with the full object
                        // name and, unlike the other handlers, with logInProgress set to true.
                        ex.LogDatabase(this, new ObjectName().FullName, LogType.Exception,
                            $"OsLsaUserRights.OnExecute NativeErrorCode: {ex.NativeErrorCode}, privilege: {pair.Key}, Description: {pair.Value}",
                            logInProgress: true);
                    }
                    catch (Exception ex)
                    {
                        ex.LogDatabase(this, new ObjectName(), LogType.Exception,
                            $"privilege: {pair.Key}, Description: {pair.Value}", logInProgress: false);
                    }
                }

                // Ok is returned even if some rights failed, because those failures were already
                // logged inside the loop.
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName(), LogType.Exception, logInProgress: false);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        /// <summary>
        /// Each account yields a right-user row and is also passed to the SID script for its own
        /// record. The single right row comes after the loop, with IsSet taken from
        /// IsRightCurentUser. A right held only by groups the user is not in is therefore stored
        /// with IsSet false.
        /// </summary>
        private void UsersRight(string lsaRight, string description, bool isRightCurrentUser,
          List<SystemSecurity.SystemAccountInfo> accountInfos, Message message)
        {
            foreach (var accountInfo in accountInfos)
            {
                WinLsaRightUserCache rightUser = new WinLsaRightUserCache
                {
                    Name = lsaRight,
                    Description = description,
                    User = GetUsername(accountInfo),
                    Sid = accountInfo.Sid?.Value
                };
                Enqueue(rightUser, message);

                Scripts.Os.Sid.Enqueue(this, accountInfo);
            }

            var right = new WinLsaRightCache
            {
                Description = description,
                Name = lsaRight,
                IsSet = isRightCurrentUser
            };
            Enqueue(right, message);
        }

        /// <summary>
        /// Combines domain and name by SID type. A user "bob" in domain "PC" gives "PC\bob", a
        /// group yields only its name, a domain SID yields only the domain, and an invalid or
        /// unknown SID yields an empty string.
        /// </summary>
        private string GetUsername(SystemSecurity.SystemAccountInfo systemAccountInfo)
        {
            var domain = IsValidDomain(systemAccountInfo) ? systemAccountInfo.Domain : string.Empty;
            var name = IsValidName(systemAccountInfo) ? systemAccountInfo.Name : string.Empty;

            // Checked first, so an account without a usable domain returns its name alone, which
            // may itself be empty.
            if (domain.IsNullOrEmpty())
                return name;

            if (!name.IsNullOrEmpty())
                return $"{systemAccountInfo.Domain}\\{systemAccountInfo.Name}";

            return domain;
        }

        /// <summary>
        /// The domain is dropped for groups and for invalid and unknown SIDs; every other type,
        /// including users, aliases and computers, keeps it.
        /// </summary>
        private bool IsValidDomain(SystemSecurity.SystemAccountInfo systemAccountInfo)
        {
            return systemAccountInfo.SidType switch
            {
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeDomain => true,// Indicates a domain 
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeGroup => false,// Indicates a group.
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeInvalid => false,// Indicates an invalid SID.
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeUnknown => false,// Indicates an unknown SID type.
                _ => true,
            };
        }

        /// <summary>
        /// The name is dropped only for domain, invalid and unknown SIDs, so a group shows its bare
        /// name.
        /// </summary>
        private bool IsValidName(SystemSecurity.SystemAccountInfo systemAccountInfo)
        {
            return systemAccountInfo.SidType switch
            {
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeGroup => true,// Indicates a group.
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeDomain => false,// Indicates a domain 
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeInvalid => false,// Indicates an invalid SID.
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeUnknown => false,// Indicates an unknown SID type.
                _ => true,
            };
        }

        /// <summary>
        /// A right nobody holds still gets one right row with IsSet false and one right-user row
        /// with an empty user and SID, so it is listed in both record sets.
        /// </summary>
        private void NoUsers(string name, string description, Message message)
        {
            var right = new WinLsaRightCache
            {
                Description = description,
                Name = name,
                IsSet = false
            };
            Enqueue(right, message);

            var rightUser = new WinLsaRightUserCache
            {
                Name = name,
                Description = description,
                User = string.Empty,
                Sid = string.Empty
            };
            Enqueue(rightUser, message);
        }

        /// <summary>
        /// Returns true at the first account that matches the current user or one of its groups; an
        /// empty list gives false.
        /// </summary>
        private bool IsRightCurentUser(List<SystemSecurity.SystemAccountInfo> systemAccountInfos)
        {
            foreach (var systemAccountInfo in systemAccountInfos)
            {
                if (IsUserSid(systemAccountInfo))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Accounts without a SID never match. A user SID must equal the current user's SID. Group,
        /// well-known group and alias SIDs match when the current token's group list contains them;
        /// for example, the local Administrators alias S-1-5-32-544 matches when the token holds
        /// that group. Computer, domain and other types never count.
        /// </summary>
        private bool IsUserSid(SystemSecurity.SystemAccountInfo systemAccountInfo)
        {
            if (systemAccountInfo?.Sid == null)
                return false;

            var sidStr = systemAccountInfo.Sid.Value;
            if (sidStr.IsNullOrEmpty())
                return false;

            return systemAccountInfo.SidType switch
            {
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeUser => _userSid.Equals(systemAccountInfo.Sid.Value),
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeGroup => _userGroups.Any(p => p.Value.Equals(sidStr)),
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeWellKnownGroup => _userGroups.Any(p => p.Value.Equals(sidStr)),
                Vanara.PInvoke.AdvApi32.SID_NAME_USE.SidTypeAlias => _userGroups.Any(p => p.Value.Equals(sidStr)),
                _ => false,
            };
        }
    }
}
