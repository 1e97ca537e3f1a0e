/*
 * Builds a server record for an SepAgent cloud-style connection, with each subclass supplying the
 * status key, the type label and how to find the server URI. CreateSdServer makes the record and,
 * when a URI is found, records its host and URL and resolves it through DNS. It then reads the
 * connection timestamps under the subclass's status key. Finally it marks the server connected
 * when the last successful connection began later than the last failed one.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Database.Models.DalreLin;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.Servers
{
    internal abstract class SepCloudServer
    {
        internal const string Group = "SepAgent.Manager";
        protected abstract string CcStatusKey { get; }
        internal abstract string Type { get; }

        internal SdServerCache CreateSdServer(UserData userData, Message message)
        {
            SdServerCache sdServer = Create();
            
            // Without a URI there is nothing to resolve, so DNS is flagged invalid with a fixed
            // message.
            if (TryGetUri(out Uri uri))
            {
                SetDnsState(sdServer, uri);
            }
            else
            {
                sdServer.IsDnsValid = false;
                sdServer.DnsError = "No server information";
            }

            // Status is read whatever the DNS outcome.
            SetCloudStatus(sdServer);

            // Example: a failure at 10:00 and a success at 10:05 give true. Equal timestamps give
            // false, as when neither is read.
            sdServer.IsConnected = sdServer.ConnectionOk > sdServer.ConnectionFailed;

            return sdServer;
        }

        protected abstract bool TryGetUri(out Uri uri);
        private SdServerCache Create() => new SdServerCache()
        {
            Group = Group,
            ProductShortNameStr = Diag.ProductName.ProductShortName.SepAgent.ToString(),
            ServerType = Type,
        };
        private void SetCloudStatus(SdServerCache sdServer)
        {
            CcValuesDto cCStatus = SepLib.GetCcValues(CcStatusKey);
            // A missing or error status leaves all three timestamps as the record started.
            if (cCStatus is null || cCStatus.IsError) return;
          
            foreach (CcValueDto value in cCStatus.CcValues)
            {
                // Unknown names are ignored, and a repeated name keeps its last value.
                switch (value.Name)
                {
                    case "BeginFailedConnectionTime":
                        sdServer.ConnectionFailed = new DateTimeOffset(ToDateTime(value));
                        break;
                    case "BeginSuccessfulConnectionTime":
                        sdServer.ConnectionOk = new DateTimeOffset(ToDateTime(value));
                        break;
                    case "LastAttemptingConnectionTime":
                        sdServer.ConnectionAttempted = new DateTimeOffset(ToDateTime(value));
                        break;
                }
            }
        }
        private DateTime ToDateTime(CcValueDto ccValueDto)
        {
            // Values not typed as ULong are not parsed and become file time zero.
            if (ccValueDto.StrType != CcDtoHelper.CcValueType.ULong.ToString()) return DateTime.FromFileTime(0);

            CcFileTime ccFileTime = new CcFileTime(ccValueDto.ValueStr);
            return ccFileTime.AsDateTime;
        }

        internal static void SetDnsState(SdServerCache sdServer, Uri uri)
        {
            try
            {
                sdServer.Hostname = uri.Host;
                sdServer.Url = uri.ToString();
                // Hostname and Url are already set, so they are kept even when this returns or the
                // lookup throws.
                if (uri.DnsSafeHost == "none")
                {
                    sdServer.DnsError = "DnsSafeHost is none";
                    return;
                }

                IPAddress[] iPAddresses = Dns.GetHostAddresses(uri.DnsSafeHost);
                // Only the first address is kept. An empty result still counts as valid DNS, with
                // an empty IP.
                sdServer.IpAddress = iPAddresses.Length == 0 ? string.Empty : iPAddresses[0].ToString();
                sdServer.IsDnsValid = true;
            }
            catch (Exception ex)
            {
                // Any failure is stored as the DNS error and logged rather than thrown, so
                // IsDnsValid is not set to true.
                sdServer.DnsError = ex.Message;
                LogFile.Current.Write(ex);
            }
        }
    }
}
