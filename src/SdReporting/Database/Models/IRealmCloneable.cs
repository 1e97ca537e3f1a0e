/*
 * Lets Realm objects be cloned, either untyped through CloneAsObject or typed through Clone.
 */
using Realms;

namespace Diag.Database.Models
{
    public interface IRealmCloneable
    {
        object CloneAsObject();
    }

    public interface IRealmCloneable<T> : IRealmCloneable where T : RealmObject
    {
        T Clone();
    }
}
