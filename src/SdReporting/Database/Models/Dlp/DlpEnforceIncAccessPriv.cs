/*
 * Stores one access-privilege entry as a Realm object with five string columns; every member is
 * marked Preserve so the linker keeps members reached only through Realm's reflection.
 */
using System;
using Realms;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Diag.Database.Models.Dlp
{
    [Realms.Preserve(AllMembers = true)]
    public sealed class DlpEnforceIncAccessPriv : RealmObject
    {
        [Realms.Preserve]
        public string Role { get; set; }

        [Realms.Preserve]
        public string Type {  get; set; }

        [Realms.Preserve]
        public string Object { get; set; }

        [Realms.Preserve]
        public string Privilege {  get; set; }

        [Realms.Preserve]
        public string Value { get; set; }
    }
}
