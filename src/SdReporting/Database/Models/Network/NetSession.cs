/*
 * Records one network session, with its computer, user, counts and times, in two forms:
 * NetSessionCache, a plain holder that can be filled freely, and NetSession, a Realm object.
 * Create copies all eight values from the holder into a new NetSession that is not yet managed, so
 * it can then be passed to a realm to be stored. Each NetSession property uses its private field
 * until the object is managed, and after that it reads and writes the realm by property name.
 */
using Diag.Database;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Network {
   /// <summary>
   /// Create is the only path from this holder to a NetSession. Its values are copied into the new
   /// object, so later changes to the holder do not reach it.
   /// </summary>
   public sealed class NetSessionCache: IRealmObjectCache {
      public string    Computer             { get; set;}
      public string    User                 { get; set;}
      public int       Opens                { get; set;}
      public int       ActiveSecs           { get; set;}
      public int       IdleSecs             { get; set;}
      public string    ClientType           { get; set;}
      public string    Transport            { get; set;}
      public string    UserFlags            { get; set;}
      /// <summary>
      /// A property added to both NetSession and this class must also be assigned here, or the new
      /// NetSession keeps its default value (null or 0).
      /// </summary>
      public RealmObject Create() => new NetSession() {
         Computer            = Computer           ,
         User                = User               ,
         Opens               = Opens              ,
         ActiveSecs          = ActiveSecs         ,
         IdleSecs            = IdleSecs           ,
         ClientType          = ClientType         ,
         Transport           = Transport          ,
         UserFlags           = UserFlags          ,
      };
   }

   /// <summary>
   /// No property carries PrimaryKey or Indexed, so sessions with identical values can be stored
   /// side by side, and nothing indexes lookups by Computer or User.
   /// </summary>
   public sealed class NetSession: RealmObject {
      /// <summary>
      /// These hold values only before the object is managed. After that, the realm's copy is the
      /// one that is read and written.
      /// </summary>
      private string _Computer    ;             
      private string _User        ;             
      private int    _Opens       ;             
      private int    _ActiveSecs  ;             
      private int    _IdleSecs    ;             
      private string _ClientType  ;             
      private string _Transport   ;             
      private string _UserFlags   ;             

      /// <summary>
      /// The unmanaged branch raises PropertyChanged by hand, so DoNotNotify stops the
      /// PropertyChanged weaver from adding a second notification. A managed set goes through
      /// SetValue and needs a write transaction.
      /// </summary>
      [DoNotNotify]
      public          string    Computer               { get => IsManaged ? (string   ) this.GetValue (nameof (Computer   )) : _Computer ; set { if (!IsManaged) { _Computer   = value; this.RaisePropertyChanged (nameof (Computer   )); } else this.SetValue (nameof (Computer   ), value); }}
      [DoNotNotify]
      public          string    User                   { get => IsManaged ? (string   ) this.GetValue (nameof (User       )) : _User     ; set { if (!IsManaged) { _User       = value; this.RaisePropertyChanged (nameof (User       )); } else this.SetValue (nameof (User       ), value); }}
      [DoNotNotify]
      public          int       Opens                  { get => IsManaged ? (int      ) this.GetValue (nameof (Opens      )) : _Opens    ; set { if (!IsManaged) { _Opens      = value; this.RaisePropertyChanged (nameof (Opens      )); } else this.SetValue (nameof (Opens      ), value); }}
      /// <summary>
      /// ActiveSecs and IdleSecs are stored as ints exactly as given. Nothing here checks their
      /// range or converts their units.
      /// </summary>
      [DoNotNotify]
      public          int       ActiveSecs             { get => IsManaged ? (int      ) this.GetValue (nameof (ActiveSecs )) : _ActiveSecs; set { if (!IsManaged) { _ActiveSecs = value; this.RaisePropertyChanged (nameof (ActiveSecs )); } else this.SetValue (nameof (ActiveSecs ), value); }}
      [DoNotNotify]
      public          int       IdleSecs               { get => IsManaged ? (int      ) this.GetValue (nameof (IdleSecs   )) : _IdleSecs  ; set { if (!IsManaged) { _IdleSecs   = value; this.RaisePropertyChanged (nameof (IdleSecs   )); } else this.SetValue (nameof (IdleSecs   ), value); }}
      [DoNotNotify]
      public          string    ClientType             { get => IsManaged ? (string   ) this.GetValue (nameof (ClientType )) : _ClientType; set { if (!IsManaged) { _ClientType = value; this.RaisePropertyChanged (nameof (ClientType )); } else this.SetValue (nameof (ClientType ), value); }}
      [DoNotNotify]
      public          string    Transport              { get => IsManaged ? (string   ) this.GetValue (nameof (Transport  )) : _Transport ; set { if (!IsManaged) { _Transport  = value; this.RaisePropertyChanged (nameof (Transport  )); } else this.SetValue (nameof (Transport  ), value); }}
      [DoNotNotify]
      public          string    UserFlags              { get => IsManaged ? (string   ) this.GetValue (nameof (UserFlags  )) : _UserFlags ; set { if (!IsManaged) { _UserFlags  = value; this.RaisePropertyChanged (nameof (UserFlags  )); } else this.SetValue (nameof (UserFlags  ), value); }}
   }
}
