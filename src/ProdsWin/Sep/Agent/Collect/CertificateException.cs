/*
 * Collects certificate exceptions. For each entry under the CertificateExceptions directory it
 * builds the shared exception record and attaches the entry's Issuer in encrypted form. It queues
 * each record, then queues one view that adds an Issuer column to the common columns.
 */
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Database;
using Diag.Database.Models.Sep;
using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    class CertificateException : CreateExceptions
    {
        /// <summary>
        /// This is the only extra view column, and it is flagged encrypted because Add stores the
        /// Issuer only in encrypted form.
        /// </summary>
        static List<DbColumn> _columns = new List<DbColumn>
        {
            new DbColumn("Issuer",                 "Issuer", true) { IsEncrypted = true },
        };

        protected override string DirName => "CertificateExceptions";
        protected override SepAgentException.Enums.ExceptionType ExceptionType => SepAgentException.Enums.ExceptionType.Certificate;

        public CertificateException(Exceptions exceptions, EncryptionKey encryptionKey, string gehSetting, string ipcId)
            : base(exceptions, encryptionKey, gehSetting, ipcId)
        {
        }

        internal override void Add()
        {
            foreach (var id in GetGehNames())
            {
                var values = GetGehValues(id);
                var cacheException = CreateSepAgentException(values);
                var cacheCertificate = new SepAgentExceptionCertificateCache
                {
                    SepAgentException = cacheException,
                    Issuer = GetCcValueStr(values, "Issuer")
                };
                // The Issuer is encrypted after construction, so the record and the Description
                // set next hold the same encrypted value. A missing Issuer enters as an empty
                // string.
                cacheCertificate.Issuer = this.EncryptionKey.Encrypt(cacheCertificate.Issuer);
                cacheException.Description = cacheCertificate.Issuer;
                this.Exceptions.Enqueue(cacheCertificate);
            }

            // The view is queued once after the loop, so it is added even when no entries were
            // found.
            AddView(BaseViewPath + "Certificate", typeof(SepAgentExceptionCertificate), _columns);
        }
    }
}
