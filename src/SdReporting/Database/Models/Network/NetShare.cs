/*
 * Describes one network share in two forms: NetShareCache, a plain holder, and NetShare, a Realm
 * object keyed by Name. Create copies all nine values from the holder into a new unmanaged
 * NetShare that can then be stored. NetShare properties keep their values in private fields until
 * the object is managed, and afterwards they read and write the realm by property name. Name is
 * written through SetValueUnique and every other property through SetValue. Because Name is the
 * primary key, stored shares are told apart only by their names.
 */
using Realms;
using PropertyChanged;
using Diag.Database;

namespace Diag.Database.Models.Network {
   /// <summary>
   /// Has no key rules of its own. A Name already used by a stored share only matters once the
   /// NetShare built by Create is added to a realm.
   /// </summary>
   public sealed class NetShareCache: IRealmObjectCache {
      public string    Name           { get; set;}
      /// <summary>
      /// Keeps both an int TypeI and a string Type. Create copies each one as it is, and nothing in
      /// either class derives one from the other.
      /// </summary>
      public int       TypeI          { get; set;}
      public string    Type           { get; set;}
      public string    Remark         { get; set;}
      public int       MaxConnections { get; set;}
      public int       Connections    { get; set;}
      public string    Path           { get; set;}
      public string    Permissions    { get; set;}
      public string    FileId         { get; set;}
      /// <summary>
      /// Copies each of the nine values, Name included, so the new NetShare has its primary key
      /// before it enters a realm.
      /// </summary>
      public RealmObject Create() => new NetShare() {
         Name           = Name          ,   
         TypeI          = TypeI         ,   
         Type           = Type          ,   
         Remark         = Remark        ,   
         MaxConnections = MaxConnections,   
         Connections    = Connections   ,   
         Path           = Path          ,   
         Permissions    = Permissions   ,   
         FileId         = FileId        ,   
      };
   }

   /// <summary>
   /// Realm model whose property bodies switch on IsManaged between the private fields and the
   /// realm's storage.
   /// </summary>
   public sealed class NetShare: RealmObject {
      private string _Name            ;      
      private int    _TypeI           ;      
      private string _Type            ;      
      private string _Remark          ;      
      private int    _MaxConnections  ;      
      private int    _Connections     ;      
      private string _Path            ;      
      private string _Permissions     ;      
      private string _FileId          ;      

      /// <summary>
      /// PrimaryKey makes Name the identity of a stored share, so two stored shares cannot have
      /// equal Names. For this reason the managed setter uses SetValueUnique, the call Realm
      /// provides for primary-key properties, instead of plain SetValue.
      /// </summary>
      [PrimaryKey][DoNotNotify]
      public          string    Name                   { get => IsManaged ? (string    ) this.GetValue (nameof (Name          )) : _Name           ;  set { if (!IsManaged) { _Name            = value; this.RaisePropertyChanged (nameof (Name          )); } else this.SetValueUnique (nameof (Name          ), value); }}
      /// <summary>
      /// This and the remaining properties have no key rule, so their managed setters use SetValue
      /// and any value may repeat across shares.
      /// </summary>
      [DoNotNotify]
      public          int       TypeI                  { get => IsManaged ? (int       ) this.GetValue (nameof (TypeI         )) : _TypeI          ;  set { if (!IsManaged) { _TypeI           = value; this.RaisePropertyChanged (nameof (TypeI         )); } else this.SetValue       (nameof (TypeI         ), value); }}
      [DoNotNotify]
      public          string    Type                   { get => IsManaged ? (string    ) this.GetValue (nameof (Type          )) : _Type           ;  set { if (!IsManaged) { _Type            = value; this.RaisePropertyChanged (nameof (Type          )); } else this.SetValue       (nameof (Type          ), value); }}
      [DoNotNotify]
      public          string    Remark                 { get => IsManaged ? (string    ) this.GetValue (nameof (Remark        )) : _Remark         ;  set { if (!IsManaged) { _Remark          = value; this.RaisePropertyChanged (nameof (Remark        )); } else this.SetValue       (nameof (Remark        ), value); }}
      [DoNotNotify]
      public          int       MaxConnections         { get => IsManaged ? (int       ) this.GetValue (nameof (MaxConnections)) : _MaxConnections ;  set { if (!IsManaged) { _MaxConnections  = value; this.RaisePropertyChanged (nameof (MaxConnections)); } else this.SetValue       (nameof (MaxConnections), value); }}
      [DoNotNotify]
      public          int       Connections            { get => IsManaged ? (int       ) this.GetValue (nameof (Connections   )) : _Connections    ;  set { if (!IsManaged) { _Connections     = value; this.RaisePropertyChanged (nameof (Connections   )); } else this.SetValue       (nameof (Connections   ), value); }}
      [DoNotNotify]
      public          string    Path                   { get => IsManaged ? (string    ) this.GetValue (nameof (Path          )) : _Path           ;  set { if (!IsManaged) { _Path            = value; this.RaisePropertyChanged (nameof (Path          )); } else this.SetValue       (nameof (Path          ), value); }}
      [DoNotNotify]
      public          string    Permissions            { get => IsManaged ? (string    ) this.GetValue (nameof (Permissions   )) : _Permissions    ;  set { if (!IsManaged) { _Permissions     = value; this.RaisePropertyChanged (nameof (Permissions   )); } else this.SetValue       (nameof (Permissions   ), value); }}
      [DoNotNotify]
      public          string    FileId                 { get => IsManaged ? (string    ) this.GetValue (nameof (FileId        )) : _FileId         ;  set { if (!IsManaged) { _FileId          = value; this.RaisePropertyChanged (nameof (FileId        )); } else this.SetValue       (nameof (FileId        ), value); }}
   }
}
