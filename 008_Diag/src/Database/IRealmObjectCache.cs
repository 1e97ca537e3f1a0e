using Realms;

namespace Diag.Database
{
    /// <summary>
    /// Builds the Realm object that a queued cache entry stands for.
    /// </summary>
    public interface IRealmObjectCache
    {
        RealmObject Create();
    }
}
