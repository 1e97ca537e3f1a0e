using System;
using Diag.Database;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Win.Api.Firewall
{
    /// <summary>
    /// Collects the Windows Firewall settings through both of its APIs: the profiles, rules and
    /// products of Windows Firewall with Advanced Security (WindowsFirewall2), and the 1.0 profiles
    /// with their applications, services and ports (WindowsFirewall1). One API failing does not
    /// stop the other.
    /// </summary>
    public class WindowsFirewall : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Windows Firewall";

        /// <summary>Where the Fw1*/Fw2* classes put what they read.</summary>
        public IDbQueue RealmObjects => this;

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var platformId = userData.DbConfig.PlatformId;
                Exception failure = null;
                var collected = 0;

                try
                {
                    new WindowsFirewall2().Store(this, message, platformId);
                    collected++;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    e.LogDatabase(this);
                    failure = e;
                }

                message.CheckCancellation();

                try
                {
                    new WindowsFirewall1().Store(this, message, platformId);
                    collected++;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    e.LogDatabase(this);
                    failure = e;
                }

                return collected > 0 ? CmdResult.Ok() : CmdResult.ErrorExceptionReported(failure?.Message);
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }
    }
}
