/*
 * Realm record of one handle a process holds open, naming the object and its type.
 */
using Diag.Lib;
using Realms;

namespace Diag.Database.Models.Win {
    public sealed class WinProcessFileOpen : RealmObject {
        public int HandleId { get; set; }
        public string ObjectName { get; set; }
        public int ObjectTypeI { get; set; }
        public string ObjectTypeStr { get; set; }
        /// <summary>
        /// Parsed from ObjectTypeStr, not from ObjectTypeI, on each read; having no setter, it is
        /// not stored by Realm.
        /// </summary>
        public Enums.ObjectType ObjectType => SdConvert.GetEnum<Enums.ObjectType>( ObjectTypeStr );
        public int OwnerPid { get; set; }

        public class Enums {
            public enum ObjectType {
                Unknown = 0,
                File = 1,
                Section = 2
            }
        }
    }
}
