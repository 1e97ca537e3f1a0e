/*
 * Tests whether the console's secars endpoint answers on every local IP address, using the HTTP
 * port from conf.properties, and enqueues one URL check record per address. Each check expects the
 * trimmed response to contain a fixed OK body and ignores certificate errors. GetUrlAddress
 * formats each address so it can sit in the host part of the URL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using Diag.Collect.Cmds;
using Diag.Collect.Scripts;
using Diag.Collect.Win.Api;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;
using LogType = Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType;

namespace Diag.Collect.Products.Win.Sep.Console.Collect
{
    public class SepConsoleCommTest : Diag.Script.DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Testing Endpoint Protection Console communication connections";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                Dictionary<string, string> confProperties = SepLib.GetConfProperties(userData);
                if (confProperties.Count == 0)
                {
                    return CmdResult.Ok("No conf.properties values");
                }

                // Only this one key is read; unlike the ports command, there is no fallback key
                // and no default port, so a missing value ends with an Ok message and runs no
                // checks.
                if (confProperties.TryGetValue("scm.webserver.http.port", out string port) == false)
                {
                    return CmdResult.Ok("No conf.properties scm.webserver.http.port value");
                }

                // TryParse leaves portNumber at 0 when the text is not a number; the URL below
                // still uses the original text, while the checker's Port gets 0.
                Int32.TryParse(port, out int portNumber);

                List<IPAddress> ipAddresses = NicIpsStatic.GetIPAddresses(message, Diag.Collect.Win.Api.Firewall.NetFwIpVersion.Any);
                foreach (IPAddress ipAddress in ipAddresses)
                {
                    // ensure v6 addresses are surrounded by brackets or UrlChecker will not like url.
                    string addressUrl = GetUrlAddress(ipAddress);
                    string url = $"https://{addressUrl}:{port}/secars/secars.dll?hello,secars";
                    // The test name includes the address, so each address gets its own named
                    // check, for example secars.10.0.0.5.
                    string testName = $"secars.{ipAddress}";
                    UrlChecker urlChecker = new UrlChecker(testName, ProductShortName.SepConsole, url, "Test connection to SEPM",
                        Diag.Database.Models.Network.NetUrlCheck.Enums.CheckByType.StringInResult, "<body><h1>OK.</h1>")
                    {
                       IgnoreCertificate = true,  Group = "SepConsole.secars" , Port = portNumber, IsResponseTrimmed = true };
                    urlChecker.Test(ProductShortName.SepConsole);

                    Enqueue(urlChecker.CreateNetUrlCheck());
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName(), LogType.Error);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        /// <summary>
        /// ensure v6 addresses are surrounded by brackets or UrlChecker will not like url.
        /// </summary>
        private string GetUrlAddress(IPAddress ipAddress)
        {
            if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            {
                return ipAddress.MapToIPv4().ToString();
            }

            string ipv6 = ipAddress.MapToIPv6().ToString();
            return ipv6.Contains(":") == false ? ipv6 : ($"[{ipv6}]");
        }
    }
}
