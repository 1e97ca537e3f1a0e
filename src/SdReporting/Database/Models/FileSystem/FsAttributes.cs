/*
 * Stores the FileAttributes flags of a file or directory as one Realm-persisted boolean per flag.
 * The FileAttributes constructor splits the enum into those booleans through IsAttribute, which
 * FsAttributesCache also calls, so both decode the same way. ToString folds the booleans back into
 * a fixed-width letter mask.
 */
using System.IO;
using System.Text;
using Realms;

namespace Diag.Database.Models.FileSystem
{
   [Preserve( AllMembers = true )]
   public sealed class FsAttributes : RealmObject
   {
      /// <summary>
      /// Realm needs a public parameterless constructor to create instances when it reads stored
      /// objects; every flag starts false until Realm fills it in.
      /// </summary>
      [Preserve]
      public FsAttributes()
      {
      }

      [Preserve]
      public bool IsArchive { get; set; } = false;
      [Preserve]
      public bool IsCompressed { get; set; } = false;
      [Preserve]
      public bool IsDevice { get; set; } = false;
      [Preserve]
      public bool IsDirectory { get; set; } = false;
      [Preserve]
      public bool IsEncrypted { get; set; } = false;
      [Preserve]
      public bool IsHidden { get; set; } = false;
      [Preserve]
      public bool IsIntegrityStream { get; set; } = false;
      [Preserve]
      public bool IsNormal { get; set; } = false;
      [Preserve]
      public bool IsNotContentIndexed { get; set; } = false;
      [Preserve]
      public bool IsNoScrubData { get; set; } = false;
      [Preserve]
      public bool IsOffline { get; set; } = false;
      [Preserve]
      public bool IsReadOnly { get; set; } = false;
      [Preserve]
      public bool IsReparsePoint { get; set; } = false;
      [Preserve]
      public bool IsSparseFile { get; set; } = false;
      [Preserve]
      public bool IsSystem { get; set; } = false;
      [Preserve]
      public bool IsTemporary { get; set; } = false;

      /// <summary>
      /// Builds a 14-character mask with one fixed column per flag, in the order R A S H O C D E P
      /// F T I X V, and a space where a flag is clear; IsDevice and IsNormal get no column. A
      /// read-only hidden file gives "R  H" followed by ten spaces.
      /// </summary>
      public override string ToString()
      {
         StringBuilder str = new StringBuilder();

         this.Append( str, IsReadOnly, "R" );
         this.Append( str, IsArchive, "A" );
         this.Append( str, IsSystem, "S" );
         this.Append( str, IsHidden, "H" );
         this.Append( str, IsOffline, "O" );
         this.Append( str, IsCompressed, "C" );
         this.Append( str, IsDirectory, "D" );
         this.Append( str, IsEncrypted, "E" );
         this.Append( str, IsReparsePoint, "P" );
         this.Append( str, IsSparseFile, "F" );
         this.Append( str, IsTemporary, "T" );
         this.Append( str, IsNotContentIndexed, "I" );
         this.Append( str, IsNoScrubData, "X" );
         this.Append( str, IsIntegrityStream, "V" );

         return str.ToString();
      }

      /// <summary>
      /// Writes exactly one character per call, either the letter or a space, so each column stays
      /// in the same position whatever flags are set.
      /// </summary>
      private void Append( StringBuilder str, bool isTrue, string value )
      {
         string v = isTrue ? value : " ";
         str.Append( v );
      }

      /// <summary>
      /// Decodes each flag on its own through IsAttribute, so several can be true at once;
      /// Directory|Hidden sets IsDirectory and IsHidden and leaves the other fourteen false.
      /// </summary>
      public FsAttributes( FileAttributes fiAttributes )
      {
         IsArchive = IsAttribute( fiAttributes, FileAttributes.Archive );
         IsCompressed = IsAttribute( fiAttributes, FileAttributes.Compressed );
         IsDevice = IsAttribute( fiAttributes, FileAttributes.Device );
         IsDirectory = IsAttribute( fiAttributes, FileAttributes.Directory );
         IsEncrypted = IsAttribute( fiAttributes, FileAttributes.Encrypted );
         IsHidden = IsAttribute( fiAttributes, FileAttributes.Hidden );
         IsIntegrityStream = IsAttribute( fiAttributes, FileAttributes.IntegrityStream );
         IsNormal = IsAttribute( fiAttributes, FileAttributes.Normal );
         IsNotContentIndexed = IsAttribute( fiAttributes, FileAttributes.NotContentIndexed );
         IsNoScrubData = IsAttribute( fiAttributes, FileAttributes.NoScrubData );
         IsOffline = IsAttribute( fiAttributes, FileAttributes.Offline );
         IsReadOnly = IsAttribute( fiAttributes, FileAttributes.ReadOnly );
         IsReparsePoint = IsAttribute( fiAttributes, FileAttributes.ReparsePoint );
         IsSparseFile = IsAttribute( fiAttributes, FileAttributes.SparseFile );
         IsSystem = IsAttribute( fiAttributes, FileAttributes.System );
         IsTemporary = IsAttribute( fiAttributes, FileAttributes.Temporary );
      }

      /// <summary>
      /// True only when every bit of checkAttributes is set in fiAttributes. For example,
      /// Archive|Hidden checked against Hidden masks to Hidden and returns true, while against
      /// ReadOnly it masks to zero and returns false. It is internal and static so
      /// FsAttributesCache can use the same rule.
      /// </summary>
      internal static bool IsAttribute( FileAttributes fiAttributes, FileAttributes checkAttributes )
      {
         return (fiAttributes & checkAttributes) == checkAttributes;
      }
   }
}
