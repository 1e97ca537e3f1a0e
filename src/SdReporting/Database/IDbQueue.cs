/*
 * Queues realm object caches, each of them optionally paired with a message.
 */
using Diag.Script;

namespace Diag.Database
{
    public interface IDbQueue
    {
        void Enqueue(IRealmObjectCache realmObject);
        void Enqueue(IRealmObjectCache realmObject, IMessage message);
    }
}
