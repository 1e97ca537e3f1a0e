/*
 * Collects DNS or host file change exceptions. For each entry under the DnsHostFileChange
 * directory it builds the shared exception record and attaches the entry's ThreatName in encrypted
 * form. It queues each record, then queues one view that adds a ThreatName column to the common
 * columns.
 */
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Database;
using Diag.Database.Models.Sep;
using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    class DnsHostFileChangeException : CreateExceptions
    {
        /// <summary>
        /// This is the only extra view column, and it is flagged encrypted because Add stores
        /// ThreatName only in encrypted form.
        /// </summary>
        static List<DbColumn> _columns = new List<DbColumn>
        {
            new DbColumn("ThreatName",             "ThreatName", true) { IsEncrypted = true },
        };
        protected override string DirName => "DnsHostFileChange";
        protected override SepAgentException.Enums.ExceptionType ExceptionType => SepAgentException.Enums.ExceptionType.DnsHost;

        public DnsHostFileChangeException(Exceptions exceptions, EncryptionKey encryptionKey, string gehSetting, string ipcId)
            : base(exceptions, encryptionKey, gehSetting, ipcId)
        {
        }


        internal override void Add()
        {
            foreach (var id in GetGehNames())
            {
                var values = GetGehValues(id);
                var cacheException = CreateSepAgentException(values);
                var cacheDnsHost = new SepAgentExceptionDnsHostCache
                {
                    SepAgentException = cacheException,
                    ThreatName = GetCcValueStr(values, "ThreatName")
                };
                // ThreatName is encrypted after construction, so the record and the Description
                // set next hold the same encrypted value. A missing name enters as an empty
                // string.
                cacheDnsHost.ThreatName = this.EncryptionKey.Encrypt(cacheDnsHost.ThreatName);
                cacheException.Description = cacheDnsHost.ThreatName;
                this.Exceptions.Enqueue(cacheDnsHost);
            }

            // The view is queued once after the loop, so it is added even when no entries were
            // found.
            AddView(BaseViewPath + "Dns Host File Change", typeof(SepAgentExceptionDnsHost), _columns);
        }
    }
}
