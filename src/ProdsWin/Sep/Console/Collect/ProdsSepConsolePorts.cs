/*
 * Publishes the console's expected network ports as port cache records, taking the actual port
 * numbers from conf.properties where they are present. OnExecute loads the properties and stops
 * with an Ok message if there are none. Otherwise it enqueues every entry of the common list and
 * then adds either the newer or the older list, depending on the product version. Add turns one
 * SepConsolePort template into a NetProductUsePortCache, and GetPort picks the configured number
 * or falls back to the template's default. The static lists are shared by all instances and are
 * only read here.
 */
using System;
using System.Collections.Generic;
using Diag.Collect.Win.Api;
using Diag.Collect.Win.Api.Service;
using Diag.Database.Models.Network;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;
using LogType = Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType;

namespace Diag.Collect.Products.Win.Sep.Console.Collect
{
    /// <summary>
    /// Template for one expected port: SourcePortName holds one or more comma-separated property
    /// keys, and Port is the default used when none of them yields a number.
    /// </summary>
    class SepConsolePort
    {
        public bool IsOptional { get; set; }

        public int Port { get; set; }
        public string SourcePortName { get; set; }
        public string PortName { get; set; }
        public string PortType { get; set; }
        public string PortSide { get; set; }
        public string PortState { get; set; }
        public string PortStateTally { get; set; }
        public string OwningExe { get; set; }
    }

    public class SepConsolePorts : ServicesStatus
    {

        /// <summary>
        /// Ports published for every version; the key order inside each SourcePortName matters
        /// because GetPort stops at the first key it finds.
        /// </summary>
        private static List<SepConsolePort> _sepConsolePortsCommon = new List<SepConsolePort>
        {
            new SepConsolePort() {SourcePortName = "scm.RADIUS.port", PortName = "RADIUS Communication", PortType = "UDP", PortSide = "Local", PortState = "Listen", OwningExe = "httpd", Port = 1812, IsOptional = true},
            new SepConsolePort() {SourcePortName = "scm.webserver.http.port,scm.webserver.port", PortName = "Client Communication", PortType = "TCP", PortSide = "Local", PortState = "Listen", OwningExe = "httpd", Port = 8014 },
            new SepConsolePort() {SourcePortName = "scm.console.reporting.https.port,scm.reportingconsole.port", PortName = "Reporting Console", PortType = "TCP", PortSide = "Local", PortState = "Listen", OwningExe = "httpd", Port = 8445},
            new SepConsolePort() {SourcePortName = "scm.shutdown.port", PortName = "Tomcat Shutdown", PortType = "TCP", PortSide = "Local", PortState = "Listen", OwningExe = "SemSvc",Port = 8765},
            new SepConsolePort() {SourcePortName = "scm.rmmwebservices.port", PortName = "Alvovio Endpoint Protection REST API", PortType = "TCP", PortSide = "Local", PortState = "Listen", OwningExe = "SemSvc", Port = 8446},
            new SepConsolePort() {SourcePortName = "sem.launchsrv.tcp.port", PortName = "Alvovio Endpoint Protection Manager Launcher", PortType = "TCP", PortSide = "Local", PortState = "Listen", OwningExe = "SemLaunchSvc", Port = 8447},
            new SepConsolePort() {SourcePortName = "scm.server.port", PortName = "Remote Management Console", PortType = "TCP", PortSide = "Local", PortState = "Listen", OwningExe = "SemSvc", Port = 8443},
        };

        /// <summary>
        /// Used when the product version is 14.4 or later, or when no version is known.
        /// </summary>
        private static List<SepConsolePort> _sepConsolePortsNew = new List<SepConsolePort>()
        {
            new SepConsolePort() {SourcePortName = "scm.webswing.port", PortName = "WebSwing", PortType = "TCP", PortSide = "Local", PortState = "Listen", OwningExe = "SemSvc", Port = 8446, IsOptional = true},
        };

        /// <summary>
        /// Used only when the product version parses as lower than 14.4.
        /// </summary>
        private static List<SepConsolePort> _sepConsolePortsOld = new List<SepConsolePort>()
        {
            new SepConsolePort() {SourcePortName = "scm.ajaxswing.port", PortName = "AjaxSwing", PortType = "TCP", PortSide = "Local", PortState = "Listen", OwningExe = "SemSvc",Port = 8045, IsOptional = true},
            new SepConsolePort() {SourcePortName = "scm.http.port", PortName = "Remote Management Console Login", PortType = "TCP", PortSide = "Local", PortState = "Listen", OwningExe = "SemSvc", Port = 9090},
        };




        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Creating Endpoint Protection Console network ports";
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                Dictionary<string, string> confProperties = SepLib.GetConfProperties(userData);
                // Without properties nothing is enqueued, not even the default ports.
                if (confProperties.Count == 0)
                {
                    return CmdResult.Ok("No conf.properties values");
                }

                foreach (SepConsolePort sepConsolePort in _sepConsolePortsCommon)
                {
                    Add(confProperties, sepConsolePort);
                }

                string productVersion = GetSdProductVersion(userData);
                List<SepConsolePort> sepPorts = _sepConsolePortsNew;
                // For example, 14.3.1 is below 14.4 and selects the old list, while 14.4 or 14.4.1
                // keeps the new one. A version string that Version cannot parse throws, and the
                // catch reports an error after the common ports have already been enqueued.
                if (productVersion.IsNullOrEmpty() == false && new Version(productVersion).CompareTo(new Version("14.4")) < 0)
                {
                    sepPorts = _sepConsolePortsOld;
                }

                foreach (SepConsolePort sepConsolePort in sepPorts)
                {
                    Add(confProperties, sepConsolePort);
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
        /// Source lists every candidate key of the template, even when the default port was used.
        /// </summary>
        private void Add(Dictionary<string, string> confProperties,SepConsolePort sepConsolePort)
        {
            int port = GetPort(confProperties, sepConsolePort);

            NetProductUsePortCache netProductUsePortCache = new NetProductUsePortCache
            {
                IsOptional = sepConsolePort.IsOptional,
                Port = port,
                PortName = sepConsolePort.PortName,
                PortType = sepConsolePort.PortType,
                PortSide = sepConsolePort.PortSide,
                PortState = sepConsolePort.PortState,
                OwningExe = sepConsolePort.OwningExe,
                ProductShortNameStr = ProductShortName.SepConsole.ToString(),
                Source =  "conf.properties: " + sepConsolePort.SourcePortName,
            };

            Enqueue(netProductUsePortCache);
        }

        private int GetPort(Dictionary<string, string> confProperties, SepConsolePort sepConsolePort)
        {
            // Keys are tried left to right, and the first key present in the properties decides
            // the result: a value that is not an integer returns the default without trying later
            // keys. For example, with scm.webserver.http.port = abc and scm.webserver.port = 9000,
            // the result is the default 8014, not 9000.
            string[] portsFrom = sepConsolePort.SourcePortName.Split(',');
            foreach (string s in portsFrom)
            {
                if (confProperties.TryGetValue(s, out string givenPort))
                {
                    if (!Int32.TryParse(givenPort, out Int32 portResult))
                    {
                        return sepConsolePort.Port;
                    }
                    return portResult;
                }
            }

            // None of the keys is present, so the template's default port is used.
            return sepConsolePort.Port;
        }
    }
}
