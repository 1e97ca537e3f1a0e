/*
 * Builds a RealmObject from cached data; for JSON, SdViewCache is registered as a derived type
 * under its full type name as discriminator.
 */
using System.Text.Json.Serialization;
using Diag.Database.Models.DalreLin;
using Realms;

namespace Diag.Database
{
    [JsonDerivedType(typeof(SdViewCache), "Diag.Database.Models.DalreLin.SdViewCache")]
    public interface IRealmObjectCache
    {
        RealmObject Create();
    }
}
