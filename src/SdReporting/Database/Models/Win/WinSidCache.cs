/*
 * Holds the account details of one Windows security identifier in plain settable properties, and
 * Create builds a new WinSid realm object from them by copying the SID, domain, name and SID type
 * string across unchanged.
 */
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinSidCache : IRealmObjectCache
    {
        public string Sid
        {
            get;
            set;
        }

        public string Domain
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string SidTypeStr
        {
            get;
            set;
        }

        public RealmObject Create()
        {
            WinSid winSid = new()
            {
                Sid = this.Sid,
                Domain = this.Domain,
                Name = this.Name,
                SidTypeStr = this.SidTypeStr
            };

            return winSid;
        }
    }
}
