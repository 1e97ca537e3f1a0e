/*
 * Works out which server, group, location and policy serial the agent reports, based on the
 * SepAgentConfig taken from EpAgentConfig.Current. Build the object first, then call Set, which
 * picks one branch. Cloud-managed agents take the location from the config, the group from the SMC
 * registry key and the server from a Cc value. SEPM-managed agents read SyLink registry values and
 * parse CommunicationStatus for the server and last connection time. When neither flag is set,
 * every property keeps its default.
 */
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Sep;
using static Diag.Database.Models.Sep.SepAgentConfig.Enums;
using Diag.Database.Models.Win;
using Diag.Lib;
using System;
using Microsoft.Win32;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    internal class ClientServer
    {
        SepAgentConfig _config;
        /// <summary>
        /// True only when the config's ClientType carries the X86On64 flag; stays false when no
        /// config was loaded.
        /// </summary>
        bool _isClient32OnOs64;
        bool _isWin64Bit;

        public string Server { get; set; }
        public string Group { get; set; }
        public string Location { get; set; }
        public string PolicySerialNumber { get; set; }
        public DateTimeOffset LastConnection { get; set; }
        public string CommunicationStatus { get; set; }

        public ClientServer(bool isWin64Bit)
        {
            _config = EpAgentConfig.Current.SepAgentConfig;
            _isWin64Bit = isWin64Bit;
            if (_config == null)
                return;

            _isClient32OnOs64 = _config.ClientType.HasFlag(ClientType.X86On64);
        }

        public void Set()
        {
            // The cloud check runs first, so a config flagged as both cloud and SEPM managed takes
            // the cloud branch.
            if (_config.IsCloudManaged)
            {
                SetForCloudManaged();
                return;
            }

            if (_config.IsSepmManaged)
            {
                SetForManaged();
                return;
            }

            return;
        }

        void SetForCloudManaged()
        {
            Location = _config.Location;
            Group = GetCloudGroup();
            Server = GetCloudServer();
        }

        string GetCloudServer()
        {
            try
            {
                var ccDto = SepLib.GetCcValue($"Network\\CLOUD\\Status", "LastConnectedServer", CcDtoHelper.CcValueType.String);
                if (ccDto == null || ccDto.IsError)
                    return string.Empty;

                return ccDto.ValueStr.Replace("https://", string.Empty);
            }
            catch (Exception ex)
            {
                // Any failure is written to the log file, sent to telemetry and turned into an
                // empty server string.
                LogFile.Current.Write(ex, null, false);
                ex.SendTelemetry(new ObjectName().FullName, string.Empty);
                return string.Empty;
            }
        }

        string GetCloudGroup()
        {
            try
            {
                // Native for an X64 client, Bits64 otherwise; a 32-bit client on a 64-bit OS reads the
                // native view under the SepLib software root.
                OsRedirection redirection = _config.ClientType == ClientType.X64 || _isClient32OnOs64 ? Database.Models.Win.OsRedirection.Native : Database.Models.Win.OsRedirection.Bits64;
                // A 32-bit client on a 64-bit OS builds the path from HkeySoftware; every other
                // client uses the fixed HKEY_LOCAL_MACHINE\Software path.
                string path = _isClient32OnOs64 ? $@"{HkeySoftware}Alvovio\Alvovio Endpoint Protection\SMC" : $@"HKEY_LOCAL_MACHINE\Software\Alvovio\Alvovio Endpoint Protection\SMC";
                using (var key = RegKey.Open(redirection, path))
                {
                    if (key == null)
                        return string.Empty;
                    var value = key.GetValue("OUName");
                    // A missing key or value gives an empty string, and the bare catch turns every
                    // exception into an empty group as well.
                    return value == null ? string.Empty : value.StringValue;
                }
            }
            catch { return string.Empty; }
        }

        void SetForManaged()
        {
            CommunicationStatus = GetFromSyLink("CommunicationStatus");
            // When CommunicationStatus has fewer than eight fields, the parser leaves Server null
            // and LastConnection becomes DateTimeOffset.MinValue.
            CommunicationStatusParser parser = new CommunicationStatusParser(CommunicationStatus);
            Server = parser.LastConnectServer;
            LastConnection = parser.ConvertEpochStr(parser.LastConnectEpoch);
            Group = GetFromSyLink("CurrentGroup");
            PolicySerialNumber = GetFromSyLink("SerialNumber");
            Location = _config.Location;
        }

        string GetFromSyLink(string valueName)
        {
            var path = $@"{HkeySoftware}Alvovio\Alvovio Endpoint Protection\SMC\SYLINK\SyLink";
            // Always opens with Native redirection; HkeySoftware alone decides the root for 32-bit
            // clients on 64-bit systems.
            using (RegKey key = RegKey.Open(Database.Models.Win.OsRedirection.Native, path))
            {
                if (key == null)
                    return string.Empty;

                return key.GetValue(valueName)?.ToString() ?? string.Empty;
            }
        }

        /// <summary>
        /// Recomputed on every use from _isClient32OnOs64.
        /// </summary>
        string HkeySoftware => SepLib.GetHkeySoftware(_isClient32OnOs64);
    }
}
