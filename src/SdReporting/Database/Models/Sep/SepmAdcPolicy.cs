/*
 * Holds one policy record, stored as an object in a Realm database.
 */
using MongoDB.Bson;

using Realms;

namespace Diag.Database.Models.Sep {
  public sealed class SepmAdcPolicy : RealmObject {
    public string Id { get; set; }
    public string Name { get; set; }
    public string Owner { get; set; }
    public int Shared { get; set; }
    /// <summary>
    /// Kept as text rather than a bool, so callers must compare its string value.
    /// </summary>
    public string Enable { get; set; }
  }
}
