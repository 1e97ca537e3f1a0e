/*
 * Holds the same sixteen attribute flags as plain properties outside any Realm. They are filled
 * from a FileAttributes value through FsAttributes.IsAttribute, so the decoding matches the Realm
 * model. Create copies every flag into a new, unmanaged FsAttributes, and FsDirCache.Create calls
 * it to build a directory's nested attributes.
 */
using System;
using System.IO;

namespace Diag.Database.Models.FileSystem
{
   public sealed class FsAttributesCache : IRealmObjectCache
   {
      /// <summary>
      /// These are set only by the FileAttributes constructor, which is the only constructor
      /// declared, so each flag is always decoded before Create can be called.
      /// </summary>
      public Boolean IsArchive   { get; set; }
      public Boolean IsCompressed  { get; set; }
      public Boolean IsDevice  { get; set; }
      public Boolean IsDirectory  { get; set; }
      public Boolean IsEncrypted  { get; set; }
      public Boolean IsHidden  { get; set; }
      public Boolean IsIntegrityStream  { get; set; }
      public Boolean IsNormal  { get; set; }
      public Boolean IsNotContentIndexed  { get; set; }
      public Boolean IsNoScrubData  { get; set; }
      public Boolean IsOffline  { get; set; }
      public Boolean IsReadOnly  { get; set; }
      public Boolean IsReparsePoint  { get; set; }
      public Boolean IsSparseFile  { get; set; }
      public Boolean IsSystem  { get; set; }
      public Boolean IsTemporary   { get; set; }

      /// <summary>
      /// Returns a fresh object on every call, so two calls give two separate FsAttributes
      /// instances. The return type is RealmObject to fit IRealmObjectCache, so callers cast the
      /// result back to FsAttributes.
      /// </summary>
      public Realms.RealmObject Create()
      {
         return new FsAttributes
         {
            IsArchive = IsArchive,
            IsCompressed = IsCompressed,
            IsDevice = IsDevice,
            IsDirectory = IsDirectory,
            IsEncrypted = IsEncrypted,
            IsHidden = IsHidden,
            IsIntegrityStream = IsIntegrityStream,
            IsNormal = IsNormal,
            IsNotContentIndexed = IsNotContentIndexed,
            IsNoScrubData = IsNoScrubData,
            IsOffline = IsOffline,
            IsReadOnly = IsReadOnly,
            IsReparsePoint = IsReparsePoint,
            IsSparseFile = IsSparseFile,
            IsSystem = IsSystem,
            IsTemporary = IsTemporary
         };
      }

      /// <summary>
      /// Checks only the sixteen defined flags, so any other bits in the value are ignored. For
      /// example, ReadOnly|System sets IsReadOnly and IsSystem and leaves the rest false.
      /// </summary>
      public FsAttributesCache( FileAttributes fiAttributes )
      {
         IsArchive = FsAttributes.IsAttribute( fiAttributes, FileAttributes.Archive );
         IsCompressed = FsAttributes.IsAttribute( fiAttributes, FileAttributes.Compressed );
         IsDevice = FsAttributes.IsAttribute( fiAttributes, FileAttributes.Device );
         IsDirectory = FsAttributes.IsAttribute( fiAttributes, FileAttributes.Directory );
         IsEncrypted = FsAttributes.IsAttribute( fiAttributes, FileAttributes.Encrypted );
         IsHidden = FsAttributes.IsAttribute( fiAttributes, FileAttributes.Hidden );
         IsIntegrityStream = FsAttributes.IsAttribute( fiAttributes, FileAttributes.IntegrityStream );
         IsNormal = FsAttributes.IsAttribute( fiAttributes, FileAttributes.Normal );
         IsNotContentIndexed = FsAttributes.IsAttribute( fiAttributes, FileAttributes.NotContentIndexed );
         IsNoScrubData = FsAttributes.IsAttribute( fiAttributes, FileAttributes.NoScrubData );
         IsOffline = FsAttributes.IsAttribute( fiAttributes, FileAttributes.Offline );
         IsReadOnly = FsAttributes.IsAttribute( fiAttributes, FileAttributes.ReadOnly );
         IsReparsePoint = FsAttributes.IsAttribute( fiAttributes, FileAttributes.ReparsePoint );
         IsSparseFile = FsAttributes.IsAttribute( fiAttributes, FileAttributes.SparseFile );
         IsSystem = FsAttributes.IsAttribute( fiAttributes, FileAttributes.System );
         IsTemporary = FsAttributes.IsAttribute( fiAttributes, FileAttributes.Temporary );
      }
   }
}
