/*
 * Realm model for one log's retention settings and current state per site, kept entirely as
 * strings. A value like "9" sorts after "10" when Realm compares ExpirationDays or CurrentRows as
 * text.
 */
using Realms;
using PropertyChanged;

namespace Diag.Database.Models.Sep
{
   [Preserve(AllMembers = true)]
   public sealed class SepmLogRetention : RealmObject
   {
      public SepmLogRetention()
      {
      }

      [Preserve]
      public string Site { get; set; }
      
      [Preserve]
      public string LogName { get; set; }

      [Preserve]
      public string Threshold { get; set; }

      [Preserve]
      public string ExpirationDays { get; set; }

      [Preserve]
      public string CurrentTable { get; set; }

      [Preserve]
      public string CurrentRows { get; set; }

      [Preserve]
      public string Status { get; set; }
   }
}
