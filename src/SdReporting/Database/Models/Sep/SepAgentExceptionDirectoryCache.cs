/*
 * Holds directory exception fields outside a Realm and turns them into a
 * SepAgentExceptionDirectory through Create.
 */
using Realms;

namespace Diag.Database.Models.Sep
{
    public sealed class SepAgentExceptionDirectoryCache : IRealmObjectCache
    {
        public string DirectoryName { get; set; }

        public bool IsSubDirsExcluded { get; set; }

        public string ExtensionList { get; set; }

        public SepAgentExceptionCache SepAgentException { get; set; }

        public RealmObject Create()
        {
            // Makes a fresh parent from SepAgentException on each call, so two calls give two
            // separate parent objects; a null cache leaves the link null.
            return new SepAgentExceptionDirectory
            {
                DirectoryName = DirectoryName,
                IsSubDirsExcluded = IsSubDirsExcluded,
                ExtensionList = ExtensionList,
                SepAgentException = SepAgentException?.Create() as SepAgentException,
            };
        }
    }
}
