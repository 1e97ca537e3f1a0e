/*
 * Holds one policy record in Realm, with the same five fields and types as SepmAdcPolicy.
 */
using MongoDB.Bson;

using Realms;

namespace Diag.Database.Models.Sep {
  public sealed class SepmFwPolicy : RealmObject {
    public string Id { get; set; }
    public string Name { get; set; }
    public string Owner { get; set; }
    public int Shared { get; set; }
    public string Enable { get; set; }
  }
}
