/*
 * Realm model for one SQL table's name, row count and size in megabytes, with all three kept as
 * strings.
 */
using Realms;
using PropertyChanged;

namespace Diag.Database.Models.Sep
{
   [Preserve(AllMembers = true)]
   public sealed class SepmSqlTableSize : RealmObject
   {
      public SepmSqlTableSize()
      {
      }

      [Preserve]
      public string TableName { get; set; }

      [Preserve]
      public string TotalRows { get; set; }

      [Preserve]
      public string TotalSizeMb { get; set; }
   }
}
