/*
 * Defines the stored Realm record for one Windows firewall rule, and Realm persists each
 * auto-property as a column. Addresses, ports, protocol, action, direction and the other settings
 * are kept as plain strings, and only four fields are booleans. The class has no primary key or
 * index, so duplicate rules can be stored and lookups on any field scan every rule.
 */
using System;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinFirewall2Rule : RealmObject
    {
        /// <summary>
        /// These fields are stored as raw text, so queries compare strings and nothing here parses
        /// ranges, lists or addresses.
        /// </summary>
        public string       Profiles              { get; set; }
        public string       ServiceName           { get; set; }
        public string       Name                  { get; set; }
        public string       LocalAddresses        { get; set; }
        public string       RemoteAddresses       { get; set; }
        public string       Protocol              { get; set; }
        public string       LocalPorts            { get; set; }
        public string       RemotePorts           { get; set; }
        public bool         IsEnabled             { get; set; }
        public bool         IsServiceRule         { get; set; }
        public bool         IsEdgeTraversal       { get; set; }
        public string       Application           { get; set; }
        public string       Description           { get; set; }
        public string       Group                 { get; set; }
        public string       ResolvedGroup         { get; set; }
        public string       Interfaces            { get; set; }
        public string       InterfaceTypes        { get; set; }
        public string       IcmpTypesAndCodes     { get; set; }
        public string       Action                { get; set; }
        public string       Direction             { get; set; }
        public string       EdgeTraversalOptions  { get; set; }
        public string       File                  { get; set; }
        public string       FileId                { get; set; }
        /// <summary>
        /// A rule created without setting this flag stores false, the bool default.
        /// </summary>
        public bool         IsFromServiceRestrictions { get; set; }
    }
}
