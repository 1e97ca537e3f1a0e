using System;
using System.Collections.Generic;
using Realms;

namespace Diag.Database.Models.FileSystem
{
   /// <summary>
   /// Stored folder with its child folders and files. Id is the unique key, and Path is indexed for
   /// lookups by path.
   /// </summary>
   [Preserve( AllMembers = true )]
   public sealed class FsDir : RealmObject
   {
      [PrimaryKey]
      public string Id { get; set; }

      public string Name { get; set; }

      [Indexed]
      public string Path { get; set; }

      public string ParentId { get; set; }

      /// <summary>
      /// Getter-only lists are filled by adding to them after the object exists, not by assigning a
      /// new list.
      /// </summary>
      public IList<FsDir> Dirs { get; }

      public IList<FsFile> Files { get; }

      public DateTimeOffset Created { get; set; }

      public DateTimeOffset Modified { get; set; }

      public bool IsPresent { get; set; } = false;

      public bool IsRoot { get; set; }

      public FsAttributes Attributes { get; set; }
   }
}
