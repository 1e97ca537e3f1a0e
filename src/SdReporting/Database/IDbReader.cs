/*
 * Reads Realm objects: All gives a queryable over every object of one type, and Find looks one
 * object up by a long, string, ObjectId or Guid key.
 */
using System;
using System.Linq;
using MongoDB.Bson;
using Realms;

namespace Diag.Database
{
    public interface IDbReader : IDatabaseSystem, IDisposable
    {
        IQueryable<T> All<T>() where T : RealmObject;
        T Find<T>(long? primaryKey) where T : RealmObject;
        T Find<T>(string primaryKey) where T : RealmObject;
        T Find<T>(ObjectId primaryKey) where T : RealmObject;
        T Find<T>(Guid? primaryKey) where T : RealmObject;

        IDbReader GetDbReader();
    }
}
