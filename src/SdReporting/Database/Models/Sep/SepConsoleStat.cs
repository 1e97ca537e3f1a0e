/*
 * Stores named counts grouped by a stat type as Realm objects. Callers set StatType, Name and
 * Count on SepConsoleStatCache, then call Create to get a new SepConsoleStat holding the same
 * three values.
 */
using MongoDB.Bson;

using PropertyChanged;

using Realms;

namespace Diag.Database.Models.Sep
{
   public sealed class SepConsoleStatCache : IRealmObjectCache
   {
      public string StatType { get; set; }

      public string Name { get; set; }

      public int Count { get; set; }

      /// <summary>
      /// Values are copied as they are, with no checks, so a null StatType or Name stays null in
      /// the stored object.
      /// </summary>
      public RealmObject Create()
      {
         return new SepConsoleStat
                   {
                      StatType = this.StatType,
                      Name = this.Name,
                      Count = this.Count,
                   };
      }
   }

   [Preserve(AllMembers = true)]
   public sealed class SepConsoleStat : RealmObject
   {
      public SepConsoleStat()
      {
      }

      [Preserve]
      public string StatType { get; set; }
      
      [Preserve]
      public string Name { get; set; }

      [Preserve]
      public int Count { get; set; }
   }
}
