using System.Xml.Serialization;

using Realms;
using PropertyChanged;
using Diag.Lib;

namespace Diag.Database.Models.Syvenor {
  /// <summary>
  /// Every persisted property reads from the database once IsManaged is true and from its private
  /// field before then, so values set on a new instance live only in those fields until the
  /// instance is added.
  /// </summary>
  [Preserve( AllMembers = true )]
  [Woven( typeof( RealmHelper ) )]
  public sealed class SyvenorDef: RealmObject {
    /// <summary>
    /// The numbers are written out, so members can be reordered without changing values. Unknown is
    /// 0 and is therefore what a default SourceType holds.
    /// </summary>
    public class Enums {
      public enum SourceType {
        Unknown = 0,
        CurDefs = 1,
        LastDefs = 2,
        BinHub = 3,
        Usage = 4,
        TextHub = 5,
        Present = 6,
        DefInfoNotPresent = 7,
        Def = 8,
      }
    }

    /// <summary>
    /// Primary key, so no two stored SyvenorDef objects can share an Id. Set it before the object
    /// is added, because CopyToRealm never copies Id; the key comes from TryGetPrimaryKeyValue.
    /// </summary>
    [PrimaryKey]
    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string Id {
      get { return IsManaged ? ( string )GetValue( "Id" ) : bmx; }
      set {
        // An unmanaged object raises its own change event here. A managed write goes through the
        // database instead, and this line is skipped.
        if (IsManaged == false) {
          bmx = value;
          RaisePropertyChanged( "Id" );
        } else
          SetValueUnique( "Id", value );
      }
    }

    /// <summary>
    /// Indexed so that queries filtering by product short name do not scan every record.
    /// </summary>
    [Indexed]
    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string ProductShortNameStr {
      get { return IsManaged ? ( string )GetValue( "ProductShortNameStr" ) : bmy; }
      set {
        if (IsManaged == false) {
          bmy = value;
          RaisePropertyChanged( "ProductShortNameStr" );
        } else
          SetValue( "ProductShortNameStr", value );
      }
    }
    /// <summary>
    /// Parsed from ProductShortNameStr on every read and never stored, so it always follows the
    /// current string.
    /// </summary>
    public ProductName.ProductShortName ProductShortName => Diag.Lib.SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefName {
      get { return IsManaged ? ( string )GetValue( "DefName" ) : bmz; }
      set {
        if (IsManaged == false) {
          bmz = value;
          RaisePropertyChanged( "DefName" );
        } else
          SetValue( "DefName", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DirName {
      get { return IsManaged ? ( string )GetValue( "DirName" ) : bna; }
      set {
        if (IsManaged == false) {
          bna = value;
          RaisePropertyChanged( "DirName" );
        } else
          SetValue( "DirName", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefType {
      get { return IsManaged ? ( string )GetValue( "DefType" ) : bnb; }
      set {
        if (IsManaged == false) {
          bnb = value;
          RaisePropertyChanged( "DefType" );
        } else
          SetValue( "DefType", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefDir {
      get { return IsManaged ? ( string )GetValue( "DefDir" ) : bnc; }
      set {
        if (IsManaged == false) {
          bnc = value;
          RaisePropertyChanged( "DefDir" );
        } else
          SetValue( "DefDir", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefDirId {
      get { return IsManaged ? ( string )GetValue( "DefDirId" ) : bnd; }
      set {
        if (IsManaged == false) {
          bnd = value;
          RaisePropertyChanged( "DefDirId" );
        } else
          SetValue( "DefDirId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefInfo {
      get { return IsManaged ? ( string )GetValue( "DefInfo" ) : bne; }
      set {
        if (IsManaged == false) {
          bne = value;
          RaisePropertyChanged( "DefInfo" );
        } else
          SetValue( "DefInfo", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefInfoId {
      get { return IsManaged ? ( string )GetValue( "DefInfoId" ) : bnf; }
      set {
        if (IsManaged == false) {
          bnf = value;
          RaisePropertyChanged( "DefInfoId" );
        } else
          SetValue( "DefInfoId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefInfoArchiveId {
      get { return IsManaged ? ( string )GetValue( "DefInfoArchiveId" ) : bng; }
      set {
        if (IsManaged == false) {
          bng = value;
          RaisePropertyChanged( "DefInfoArchiveId" );
        } else
          SetValue( "DefInfoArchiveId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string UsageDat {
      get { return IsManaged ? ( string )GetValue( "UsageDat" ) : bnh; }
      set {
        if (IsManaged == false) {
          bnh = value;
          RaisePropertyChanged( "UsageDat" );
        } else
          SetValue( "UsageDat", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string UsageDatId {
      get { return IsManaged ? ( string )GetValue( "UsageDatId" ) : bni; }
      set {
        if (IsManaged == false) {
          bni = value;
          RaisePropertyChanged( "UsageDatId" );
        } else
          SetValue( "UsageDatId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string UsageDatArchiveId {
      get { return IsManaged ? ( string )GetValue( "UsageDatArchiveId" ) : bnj; }
      set {
        if (IsManaged == false) {
          bnj = value;
          RaisePropertyChanged( "UsageDatArchiveId" );
        } else
          SetValue( "UsageDatArchiveId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string Usage2Type {
      get { return IsManaged ? ( string )GetValue( "Usage2Type" ) : bnk; }
      set {
        if (IsManaged == false) {
          bnk = value;
          RaisePropertyChanged( "Usage2Type" );
        } else
          SetValue( "Usage2Type", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string Usage2 {
      get { return IsManaged ? ( string )GetValue( "Usage2" ) : bnl; }
      set {
        if (IsManaged == false) {
          bnl = value;
          RaisePropertyChanged( "Usage2" );
        } else
          SetValue( "Usage2", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string Usage2Id {
      get { return IsManaged ? ( string )GetValue( "Usage2Id" ) : bnm; }
      set {
        if (IsManaged == false) {
          bnm = value;
          RaisePropertyChanged( "Usage2Id" );
        } else
          SetValue( "Usage2Id", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string CatalogDat {
      get { return IsManaged ? ( string )GetValue( "CatalogDat" ) : bnn; }
      set {
        if (IsManaged == false) {
          bnn = value;
          RaisePropertyChanged( "CatalogDat" );
        } else
          SetValue( "CatalogDat", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string CatalogDatId {
      get { return IsManaged ? ( string )GetValue( "CatalogDatId" ) : bno; }
      set {
        if (IsManaged == false) {
          bno = value;
          RaisePropertyChanged( "CatalogDatId" );
        } else
          SetValue( "CatalogDatId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string CatalogDatArchiveId {
      get { return IsManaged ? ( string )GetValue( "CatalogDatArchiveId" ) : bnp; }
      set {
        if (IsManaged == false) {
          bnp = value;
          RaisePropertyChanged( "CatalogDatArchiveId" );
        } else
          SetValue( "CatalogDatArchiveId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string Grd {
      get { return IsManaged ? ( string )GetValue( "Grd" ) : bnq; }
      set {
        if (IsManaged == false) {
          bnq = value;
          RaisePropertyChanged( "Grd" );
        } else
          SetValue( "Grd", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string GrdId {
      get { return IsManaged ? ( string )GetValue( "GrdId" ) : bnr; }
      set {
        if (IsManaged == false) {
          bnr = value;
          RaisePropertyChanged( "GrdId" );
        } else
          SetValue( "GrdId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string GrdArchiveId {
      get { return IsManaged ? ( string )GetValue( "GrdArchiveId" ) : bns; }
      set {
        if (IsManaged == false) {
          bns = value;
          RaisePropertyChanged( "GrdArchiveId" );
        } else
          SetValue( "GrdArchiveId", value );
      }
    }

    /// <summary>
    /// CreateInstance relies on this parameterless constructor to build objects that the database
    /// fills.
    /// </summary>
    [Preserve]
    public SyvenorDef() { }

    /// <summary>
    /// These fields hold values only while the object is unmanaged; once it is managed, the getters
    /// ignore them. bmx backs Id, and each later field backs the next property in declaration
    /// order.
    /// </summary>
    string bmx;
    string bmy;
    string bmz;
    string bna;
    string bnb;
    string bnc;
    string bnd;
    string bne;
    string bnf;
    string bng;
    string bnh;
    string bni;
    string bnj;
    string bnk;
    string bnl;
    string bnm;
    string bnn;
    string bno;
    string bnp;
    string bnq;
    string bnr;
    string bns;

    class RealmHelper: Realms.Weaving.IRealmObjectHelper {
      [Preserve]
      public RealmHelper() { }

      /// <summary>
      /// Copies the fields set before the add into the database, one by one through the managed
      /// setters. With skipDefaults, a null field is left out, so an update keeps the stored value
      /// instead of clearing it to null. Every field except Id is copied.
      /// </summary>
      [Preserve]
      public void CopyToRealm( IRealmObjectBase instance, bool update, bool skipDefaults ) {
        var typedInstance = ( SyvenorDef )instance;
        if (!skipDefaults || ( typedInstance.bmy != null ))
          typedInstance.ProductShortNameStr = typedInstance.bmy;
        if (!skipDefaults || ( typedInstance.bmz != null ))
          typedInstance.DefName = typedInstance.bmz;
        if (!skipDefaults || ( typedInstance.bna != null ))
          typedInstance.DirName = typedInstance.bna;
        if (!skipDefaults || ( typedInstance.bnb != null ))
          typedInstance.DefType = typedInstance.bnb;
        if (!skipDefaults || ( typedInstance.bnc != null ))
          typedInstance.DefDir = typedInstance.bnc;
        if (!skipDefaults || ( typedInstance.bnd != null ))
          typedInstance.DefDirId = typedInstance.bnd;
        if (!skipDefaults || ( typedInstance.bne != null ))
          typedInstance.DefInfo = typedInstance.bne;
        if (!skipDefaults || ( typedInstance.bnf != null ))
          typedInstance.DefInfoId = typedInstance.bnf;
        if (!skipDefaults || ( typedInstance.bng != null ))
          typedInstance.DefInfoArchiveId = typedInstance.bng;
        if (!skipDefaults || ( typedInstance.bnh != null ))
          typedInstance.UsageDat = typedInstance.bnh;
        if (!skipDefaults || ( typedInstance.bni != null ))
          typedInstance.UsageDatId = typedInstance.bni;
        if (!skipDefaults || ( typedInstance.bnj != null ))
          typedInstance.UsageDatArchiveId = typedInstance.bnj;
        if (!skipDefaults || ( typedInstance.bnk != null ))
          typedInstance.Usage2Type = typedInstance.bnk;
        if (!skipDefaults || ( typedInstance.bnl != null ))
          typedInstance.Usage2 = typedInstance.bnl;
        if (!skipDefaults || ( typedInstance.bnm != null ))
          typedInstance.Usage2Id = typedInstance.bnm;
        if (!skipDefaults || ( typedInstance.bnn != null ))
          typedInstance.CatalogDat = typedInstance.bnn;
        if (!skipDefaults || ( typedInstance.bno != null ))
          typedInstance.CatalogDatId = typedInstance.bno;
        if (!skipDefaults || ( typedInstance.bnp != null ))
          typedInstance.CatalogDatArchiveId = typedInstance.bnp;
        if (!skipDefaults || ( typedInstance.bnq != null ))
          typedInstance.Grd = typedInstance.bnq;
        if (!skipDefaults || ( typedInstance.bnr != null ))
          typedInstance.GrdId = typedInstance.bnr;
        if (!skipDefaults || ( typedInstance.bns != null ))
          typedInstance.GrdArchiveId = typedInstance.bns;
      }

      public IRealmObjectBase CreateInstance() {
        return new SyvenorDef();
      }

      public ManagedAccessor CreateAccessor() {
        return null;
      }

      /// <summary>
      /// Always reports a key, taken from Id. A null Id is still returned as the key value.
      /// </summary>
      [Preserve]
      public bool TryGetPrimaryKeyValue( IRealmObjectBase instance, out RealmValue value ) {
        value = ( ( SyvenorDef )instance ).Id;
        return true;
      }
    }
  }
}
