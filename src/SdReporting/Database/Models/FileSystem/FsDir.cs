/*
 * Realm directory node holding its child directories and its contained files.
 */
using System;
using System.Collections.Generic;
using Realms;

namespace Diag.Database.Models.FileSystem
{
   public sealed partial class FsDir : RealmObject
   {
      public IList<FsDir> Dirs { get; }

      public IList<FsFile> Files { get; }
   }
}
