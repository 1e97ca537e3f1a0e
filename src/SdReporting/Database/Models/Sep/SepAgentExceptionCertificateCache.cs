/*
 * Holds certificate exception fields outside a Realm and builds a SepAgentExceptionCertificate
 * from them through Create.
 */
using Realms;

namespace Diag.Database.Models.Sep
{
    public sealed class SepAgentExceptionCertificateCache : IRealmObjectCache
    {
        public string Issuer { get; set; }

        public string Sha1Thumbprint { get; set; }

        public string Sha256Thumbprint { get; set; }

        public string Signer { get; set; }

        public SepAgentExceptionCache SepAgentException { get; set; }

        public RealmObject Create()
        {
            // The parent is built by the cache's own Create; when that cache is null, the
            // null-conditional leaves the link null instead of failing.
            return new SepAgentExceptionCertificate
            {
                Issuer = Issuer,
                Sha1Thumbprint = Sha1Thumbprint,
                Sha256Thumbprint = Sha256Thumbprint,
                Signer = Signer,
                SepAgentException = SepAgentException?.Create() as SepAgentException,
            };
        }
    }
}
