/*
 * Feeds RealmWriter from an in-memory queue: Enqueue adds objects, and OnAdd dequeues them lazily
 * during the write transaction until empty, so each object is yielded only once.
 */
using System.Collections.Generic;
using Diag.Lib;
using Diag.Script;
using Realms;
using static Diag.SdOs;

namespace Diag.Database
{
  public class DbWriter : RealmWriter
  {
    private readonly Queue<RealmObject> _realmObjects = new Queue<RealmObject>();

    protected override IEnumerable<RealmObject> OnAdd(Realm realm, PlatformId platformId)
    {
      while (_realmObjects.Count > 0)
      {
        yield return _realmObjects.Dequeue();
      }
    }

    internal void Enqueue(RealmObject realmObject)
    {
      _realmObjects.Enqueue(realmObject);
    }
  }
}
