/*
 * Plain snapshot of one directory's fields, kept outside any Realm. Create turns it into an FsDir
 * and builds the directory's attributes through FsAttributesCache.Create.
 */
using System;

namespace Diag.Database.Models.FileSystem
{
   public sealed class FsDirCache : IRealmObjectCache
   {
      public string Id { get; set; }
      public string Name { get; set; }
      public string Path { get; set; }
      public string ParentId { get; set; }
      public DateTimeOffset Created { get; set; }
      public DateTimeOffset Modified { get; set; }
      public bool IsPresent { get; set; } = false;
      public bool IsRoot { get; set; }
      public FsAttributesCache Attributes { get; set; }

      /// <summary>
      /// If Attributes is null, the null-conditional leaves the new FsDir's Attributes null;
      /// otherwise the returned RealmObject is cast back to FsAttributes with as.
      /// </summary>
      public Realms.RealmObject Create()
      {
         return new FsDir
         {
            Id = Id,
            Name = Name,
            Path = Path,
            ParentId = ParentId,
            Created = Created,
            Modified = Modified,
            IsPresent = IsPresent,
            IsRoot = IsRoot,
            Attributes = Attributes?.Create() as FsAttributes
         };
      }
   }
}
