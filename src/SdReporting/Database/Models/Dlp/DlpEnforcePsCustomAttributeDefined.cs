/*
 * Holds a group name, attribute name and email, then Create copies all three into a new
 * DlpEnforcePsCustomAttributeDefined Realm object that is unmanaged until added.
 */
using Realms;
using System.Xml.Serialization;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsCustomAttributeDefinedCache : IRealmObjectCache
    {
        public string GroupName { get; set; }
        public string AttributeName {  get; set; }
        /// <summary>
        /// Email is a plain string. Create copies it without parsing or checking its format.
        /// </summary>
        public string Email {  get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsCustomAttributeDefined
            {
                GroupName = GroupName,
                AttributeName = AttributeName,
                Email = Email,
            };
        }
    }

    [Realms.Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsCustomAttributeDefined : RealmObject
    {
        [Realms.Preserve]
        public string GroupName { get; set; }

        [Realms.Preserve]
        public string AttributeName {  get; set; }

        [Realms.Preserve]
        public string Email {  get; set; }
    }
}
