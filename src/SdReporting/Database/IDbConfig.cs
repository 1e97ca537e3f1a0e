/*
 * Combines the system, queue and file database contracts, and adds access to a Realm instance.
 */
using Realms;

namespace Diag.Database
{
    public interface IDbConfig : IDatabaseSystem, IDbQueue, IDbFile
    {
        Realm GetRealm();
    }
}
