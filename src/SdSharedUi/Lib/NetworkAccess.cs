/*
 * Decides whether the machine is on a particular network: first from the process's USERDNSDOMAIN
 * variable, then from CedServer's reachability probe. A true result is cached in a static field so
 * later calls return at once. A false result reruns both checks on every call.
 */
using System;
using System.Collections.Concurrent;

namespace Diag.Ui.Lib
{
    public class NetworkAccess
    {
        private static bool _isOnAlvovioNetwork; //cache the result so it is faster


        public static bool IsOnAlvovioNetwork()
        {
            if (_isOnAlvovioNetwork)
                return true;

            _isOnAlvovioNetwork = IsUserDomainSyvenor();
            if (_isOnAlvovioNetwork)
                return true;

            _isOnAlvovioNetwork = CedServer.IsAccessible;
            return _isOnAlvovioNetwork;
        }


        private static bool IsUserDomainSyvenor()
        {
            try
            {
                string eSdRoot = Environment.GetEnvironmentVariable("USERDNSDOMAIN", EnvironmentVariableTarget.Process);
                if (eSdRoot != null)
                {
                    eSdRoot = eSdRoot.ToLower();
                    return (eSdRoot.Contains("minetia.net"));
                }
            }
            catch { }

            return false;
        }
    }
}
