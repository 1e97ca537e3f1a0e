/*
 * Realm-stored row for one technology, with its enabled, disabled and not-applicable counts, a
 * total, a weight and a fractional score. Unlike the other models here, it has no cache class or
 * Create step.
 */
using MongoDB.Bson;

using PropertyChanged;

using Realms;

namespace Diag.Database.Models.Sep
{
   [Preserve(AllMembers = true)]
   public sealed class SepConsoleProactiveSvcTechStatus : RealmObject
   {
      public SepConsoleProactiveSvcTechStatus()
      {
      }

      [Preserve]
      public string Technology { get; set; }

      [Preserve]
      public int Enabled { get; set; }

      [Preserve]
      public int Disabled { get; set; }

      [Preserve]
      public int NotApplicable { get; set; }

      [Preserve]
      public int Total { get; set; }

      [Preserve]
      public int Weight { get; set; }

      [Preserve]
      public double Score { get; set; }
   }
}
