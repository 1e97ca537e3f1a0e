/*
 * Lists the domain groups of the user logged on to this workstation. OnExecute asks NetApi32 for
 * the current user and logon server, then fetches that user's groups from the server. It looks up
 * each group's details and queues one WinDomainGroupCache row per group. A failure on one group is
 * logged and the loop moves on; a failure before the loop ends the command.
 */
using System;
using System.Linq;
using System.Text;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using Vanara.PInvoke;
using static Vanara.PInvoke.AdvApi32;
using static Vanara.PInvoke.NetApi32;

namespace Diag.Collect.Win.Api
{
    public class OsDomainGroups : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Domain Groups";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var userInfo = NetWkstaUserGetInfo<WKSTA_USER_INFO_1>(1);
                // The logon server name is prefixed with two backslashes to form the server name
                // passed to the NetApi32 calls.
                var server = $@"\\{userInfo.wkui1_logon_server}";
                var groups = NetUserGetGroups<LOCALGROUP_USERS_INFO_0>(server, userInfo.wkui1_username).ToList();

                foreach (var group in groups)
                {
                    // Cancellation is checked once per group, so a cancel takes effect at the next
                    // group.
                    message.CheckCancellation();
                    try
                    {
                        var gInfo = NetGroupGetInfo<GROUP_INFO_2>(server, group.lgrui0_name);
                        var winInfo = new WinDomainGroupCache
                        {
                            Type = "Domain",
                            Server = server,
                            Name = gInfo.grpi2_name,
                            Comment = gInfo.grpi2_comment,
                            GroupId = (int) gInfo.grpi2_group_id,
                            AttributeI = (int) gInfo.grpi2_attributes,
                            Attribute = GetAttributeString(gInfo.grpi2_attributes)
                        };
                        Enqueue(winInfo, message);
                    }
                    catch (Exception e)
                    {
                        e.LogDatabase(this, new ObjectName());
                    }
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                SdCmdLog.Enums.LogType logType = SdCmdLog.Enums.LogType.Error;

                // This one HResult is logged as a warning and returned as not reported; every
                // other Win32Exception is logged and reported as an error.
                if (e.HResult == -2147467259)
                {
                    logType = SdCmdLog.Enums.LogType.Warning;
                }

                e.LogDatabase(this, new ObjectName(), logType);
                return logType == SdCmdLog.Enums.LogType.Error ? CmdResult.ErrorExceptionReported(e.Message) : CmdResult.ErrorExceptionNotReported(e.Message);
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        /// <summary>
        /// Joins with commas, in the order Enum.GetValues returns, the names of every
        /// GroupAttributes member whose bits are all set in the input. A member with value 0, if
        /// the enum defines one, always matches because the masked result equals zero.
        /// </summary>
        private string GetAttributeString(Vanara.PInvoke.AdvApi32.GroupAttributes groupAttributes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (uint value in Enum.GetValues(typeof(Vanara.PInvoke.AdvApi32.GroupAttributes)))
            {
                if ((value & (uint)groupAttributes) == value)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append(Enum.GetName(typeof(Vanara.PInvoke.AdvApi32.GroupAttributes), value));
                }
            }
            return sb.ToString();
        }
    }
}
