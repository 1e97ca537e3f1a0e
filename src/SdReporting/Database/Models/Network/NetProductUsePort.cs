/*
 * Holds one product's port-use record in two forms: NetProductUsePortCache, a plain holder that
 * can be filled freely, and NetProductUsePort, a Realm-persisted object. Create copies each of the
 * nine stored values from the holder into a new NetProductUsePort that is not yet managed, so it
 * can then be added to a realm. Every NetProductUsePort property keeps its value in a private
 * field until the object is managed, and from then on it reads and writes the realm by property
 * name. ProductShortName in both classes is worked out from ProductShortNameStr on each read and
 * is never stored itself.
 */
using Diag.Database;
using PropertyChanged;
using static Diag.ProductName;
using Realms;

namespace Diag.Database.Models.Network {
   /// <summary>
   /// Plain data holder, not tied to any realm, so it can be filled before anything is stored. It
   /// reaches the database only through Create.
   /// </summary>
   public sealed class NetProductUsePortCache: IRealmObjectCache {
      public bool      IsOptional           { get; set; }
      public int       Port                 { get; set; }
      public string    PortName             { get; set; }
      public string    PortType             { get; set; }
      public string    PortSide             { get; set; }
      public string    PortState            { get; set; }
      public string    OwningExe            { get; set; }       
      public string    ProductShortNameStr  { get; set; }       
      /// <summary>
      /// Converted from ProductShortNameStr by SdConvert.GetEnum on every read. It has no setter,
      /// so change ProductShortNameStr to change it.
      /// </summary>
      public ProductShortName ProductShortName => Diag.Lib.SdConvert.GetEnum <ProductShortName> (ProductShortNameStr);

      public string    Source               { get; set; }

      /// <summary>
      /// Returns a new NetProductUsePort carrying the same nine stored values. That object is not
      /// yet in a realm, so its setters fill the private fields. A property added to both classes
      /// must also be assigned here, or it arrives unset on the new object.
      /// </summary>
      public RealmObject Create() => new NetProductUsePort() {
         IsOptional          = this.IsOptional         ,                                              
         Port                = this.Port               ,                                         
         PortName            = this.PortName           ,                                         
         PortType            = this.PortType           ,                                         
         PortSide            = this.PortSide           ,                                         
         PortState           = this.PortState          ,                                         
         OwningExe           = this.OwningExe          ,                                         
         ProductShortNameStr = this.ProductShortNameStr,                                         
         Source              = this.Source             ,
      };
   }

   /// <summary>
   /// Realm model with hand-written property bodies, where each one checks IsManaged to choose
   /// between its private field and the realm's storage.
   /// </summary>
   public sealed class NetProductUsePort: RealmObject {
      /// <summary>
      /// Backing fields used only while the object is unmanaged. Once it is managed, the getters no
      /// longer read them and the setters no longer write them.
      /// </summary>
      private     bool          _IsOptional          ;
      private     int           _Port                ;
      private     string        _PortName            ;
      private     string        _PortType            ;
      private     string        _PortSide            ;
      private     string        _PortState           ;
      private     string        _OwningExe           ;
      private     string        _ProductShortNameStr ;
      private     string        _Source              ;
      
      /// <summary>
      /// DoNotNotify keeps the PropertyChanged weaver from adding its own notification, because the
      /// unmanaged setter already raises PropertyChanged by hand. The managed branch raises nothing
      /// here. The string from nameof is the key passed to GetValue and SetValue, so renaming a
      /// property changes the name it is read and written under.
      /// </summary>
      [DoNotNotify]
      public          bool          IsOptional                        { get => IsManaged ? (bool          ) this.GetValue (nameof (IsOptional         )) : _IsOptional          ;  set { if (!IsManaged) { _IsOptional           = value; this.RaisePropertyChanged (nameof (IsOptional         )); } else this.SetValue (nameof (IsOptional         ), value); }}
      /// <summary>
      /// When managed, a set goes straight to the realm through SetValue, which Realm accepts only
      /// inside a write transaction.
      /// </summary>
      [DoNotNotify]
      public          int           Port                              { get => IsManaged ? (int           ) this.GetValue (nameof (Port               )) : _Port                ;  set { if (!IsManaged) { _Port                 = value; this.RaisePropertyChanged (nameof (Port               )); } else this.SetValue (nameof (Port               ), value); }}
      [DoNotNotify]
      public          string        PortName                          { get => IsManaged ? (string        ) this.GetValue (nameof (PortName           )) : _PortName            ;  set { if (!IsManaged) { _PortName             = value; this.RaisePropertyChanged (nameof (PortName           )); } else this.SetValue (nameof (PortName           ), value); }}
      [DoNotNotify]
      public          string        PortType                          { get => IsManaged ? (string        ) this.GetValue (nameof (PortType           )) : _PortType            ;  set { if (!IsManaged) { _PortType             = value; this.RaisePropertyChanged (nameof (PortType           )); } else this.SetValue (nameof (PortType           ), value); }}
      [DoNotNotify]
      public          string        PortSide                          { get => IsManaged ? (string        ) this.GetValue (nameof (PortSide           )) : _PortSide            ;  set { if (!IsManaged) { _PortSide             = value; this.RaisePropertyChanged (nameof (PortSide           )); } else this.SetValue (nameof (PortSide           ), value); }}
      [DoNotNotify]
      public          string        PortState                         { get => IsManaged ? (string        ) this.GetValue (nameof (PortState          )) : _PortState           ;  set { if (!IsManaged) { _PortState            = value; this.RaisePropertyChanged (nameof (PortState          )); } else this.SetValue (nameof (PortState          ), value); }}
      [DoNotNotify]
      public          string        OwningExe                         { get => IsManaged ? (string        ) this.GetValue (nameof (OwningExe          )) : _OwningExe           ;  set { if (!IsManaged) { _OwningExe            = value; this.RaisePropertyChanged (nameof (OwningExe          )); } else this.SetValue (nameof (OwningExe          ), value); }}
      /// <summary>
      /// Indexed asks Realm to keep an index on this string, so queries that filter by product name
      /// need not look at every stored object.
      /// </summary>
      [DoNotNotify][Indexed]
      public          string        ProductShortNameStr               { get => IsManaged ? (string        ) this.GetValue (nameof (ProductShortNameStr)) : _ProductShortNameStr ;  set { if (!IsManaged) { _ProductShortNameStr  = value; this.RaisePropertyChanged (nameof (ProductShortNameStr)); } else this.SetValue (nameof (ProductShortNameStr), value); }}
      /// <summary>
      /// Read-only and backed by no field or stored column. Each read parses the current
      /// ProductShortNameStr, whether that comes from the private field or from the realm.
      /// </summary>
      public          ProductShortName ProductShortName               { get => Diag.Lib.SdConvert.GetEnum <ProductShortName> (ProductShortNameStr);                                                                                                                 }
      [DoNotNotify]
      public          string        Source                            { get => IsManaged ? (string        ) this.GetValue (nameof (Source             )) : _Source              ;  set { if (!IsManaged) { _Source               = value; this.RaisePropertyChanged (nameof (Source             )); } else this.SetValue (nameof (Source             ), value); }}
   }
}
