/*
 * Pairs a plain cache class with a Realm-stored model for client counts per version and OS
 * platform. Callers fill SepConsoleClientVersionCache, then Create copies all three values into a
 * new SepConsoleClientVersion that can be added to a realm.
 */
using MongoDB.Bson;

using PropertyChanged;

using Realms;

namespace Diag.Database.Models.Sep
{
   public sealed class SepConsoleClientVersionCache : IRealmObjectCache
   {
      public string Version { get; set; }

      public string OSPlatform { get; set; }

      public int Clients { get; set; }

      public RealmObject Create()
      {
         return new SepConsoleClientVersion
                   {
                      Version = this.Version,
                      OSPlatform = this.OSPlatform,
                      Clients = this.Clients,
                   };
      }
   }

   /// <summary>
   /// Preserve keeps these members from being trimmed by the linker, and Realm needs the empty
   /// public constructor to build instances.
   /// </summary>
   [Preserve(AllMembers = true)]
   public sealed class SepConsoleClientVersion : RealmObject
   {
      public SepConsoleClientVersion()
      {
      }

      [Preserve]
      public string Version { get; set; }

      [Preserve]
      public string OSPlatform { get; set; }

      [Preserve]
      public int Clients { get; set; }
   }
}
