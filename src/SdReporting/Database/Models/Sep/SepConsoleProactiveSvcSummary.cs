/*
 * Holds a protection summary for one site: client total, protection score, site name and
 * collection time. Values are first set on SepConsoleProactiveSvcSummaryCache, and its Create
 * method copies all four into a new SepConsoleProactiveSvcSummary RealmObject for storage.
 */
using System;

using MongoDB.Bson;

using PropertyChanged;

using Realms;

namespace Diag.Database.Models.Sep
{
   public sealed class SepConsoleProactiveSvcSummaryCache : IRealmObjectCache
   {
      public int TotalClients { get; set; }

      public int ProtectionScore { get; set; }

      public string SiteName { get; set; }

      public DateTimeOffset CollectedAt { get; set; }

      public RealmObject Create()
      {
         return new SepConsoleProactiveSvcSummary
                   {
                      TotalClients = this.TotalClients,
                      ProtectionScore = this.ProtectionScore,
                      SiteName = this.SiteName,
                      CollectedAt = this.CollectedAt
                   };
      }
   }

   [Preserve(AllMembers = true)]
   public sealed class SepConsoleProactiveSvcSummary : RealmObject
   {
      public SepConsoleProactiveSvcSummary()
      {
      }

      [Preserve]
      public int TotalClients { get; set; }

      [Preserve]
      public int ProtectionScore { get; set; }

      [Preserve]
      public string SiteName { get; set; }

      /// <summary>
      /// Realm stores DateTimeOffset as a UTC instant, so the original offset is not returned when
      /// the value is read back.
      /// </summary>
      [Preserve]
      public DateTimeOffset CollectedAt { get; set; }
   }
}
