/*
 * Stores definition records in a Realm database as a set of nullable string columns keyed by Id,
 * plus a product short name that is parsed into an enum on read. Each persisted property switches
 * on IsManaged. Before the object is added, setters fill private fields and raise change events
 * themselves; afterwards getters and setters go through GetValue and SetValue on the stored row.
 * The nested helper ties the two phases together: the database builds instances with
 * CreateInstance, reads the key through TryGetPrimaryKeyValue, and calls CopyToRealm to push the
 * pre-add field values through the setters.
 */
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
      /// <summary>
      /// Casting an int outside 0 to 8 to SourceType still succeeds and gives a value with no
      /// member name, so code that converts stored numbers cannot rely on the cast alone to reject
      /// them.
      /// </summary>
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
      // A managed read casts whatever GetValue returns to string, so a stored null comes back as
      // null. An unmanaged read returns the field, which is null until the setter runs.
      get { return IsManaged ? ( string )GetValue( "Id" ) : _Id; }
      // Only this key property uses SetValueUnique on the managed path; every other persisted
      // property in the class uses SetValue.
      set {
        // An unmanaged object raises its own change event here. A managed write goes through the
        // database instead, and this line is skipped.
        if (IsManaged == false) {
          _Id = value;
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
      // The literal passed to GetValue, SetValue and RaisePropertyChanged must match the property
      // name, here and in every property below. Renaming a property without changing these strings
      // leaves them pointing at the old name.
      get { return IsManaged ? ( string )GetValue( "ProductShortNameStr" ) : _ProductShortNameStr; }
      set {
        if (IsManaged == false) {
          _ProductShortNameStr = value;
          // Only ProductShortNameStr is announced. No event is raised for the derived
          // ProductShortName, so listeners bound to the enum see a new value only if they also
          // react to this name.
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

    /// <summary>
    /// DoNotNotify keeps the PropertyChanged weaver from adding its own notification to this
    /// setter, which already raises the event by hand on the unmanaged path. The same holds for
    /// every persisted property here.
    /// </summary>
    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefName {
      // Like every string column here, DefName may be null. A new object holds null in each field
      // until its setter runs, and CopyToRealm writes that null unless skipDefaults is set.
      get { return IsManaged ? ( string )GetValue( "DefName" ) : _DefName; }
      set {
        if (IsManaged == false) {
          _DefName = value;
          RaisePropertyChanged( "DefName" );
        } else
          SetValue( "DefName", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DirName {
      get { return IsManaged ? ( string )GetValue( "DirName" ) : _DirName; }
      set {
        if (IsManaged == false) {
          _DirName = value;
          RaisePropertyChanged( "DirName" );
        } else
          SetValue( "DirName", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefType {
      get { return IsManaged ? ( string )GetValue( "DefType" ) : _DefType; }
      set {
        if (IsManaged == false) {
          _DefType = value;
          RaisePropertyChanged( "DefType" );
        } else
          SetValue( "DefType", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefDir {
      get { return IsManaged ? ( string )GetValue( "DefDir" ) : _DefDir; }
      set {
        if (IsManaged == false) {
          _DefDir = value;
          RaisePropertyChanged( "DefDir" );
        } else
          SetValue( "DefDir", value );
      }
    }

    /// <summary>
    /// DefDirId is stored apart from DefDir, and nothing in this class checks that the two agree.
    /// The same goes for each Id and ArchiveId column below and the content column it sits next to.
    /// </summary>
    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefDirId {
      get { return IsManaged ? ( string )GetValue( "DefDirId" ) : _DefDirId; }
      set {
        if (IsManaged == false) {
          _DefDirId = value;
          RaisePropertyChanged( "DefDirId" );
        } else
          SetValue( "DefDirId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefInfo {
      get { return IsManaged ? ( string )GetValue( "DefInfo" ) : _DefInfo; }
      set {
        if (IsManaged == false) {
          _DefInfo = value;
          RaisePropertyChanged( "DefInfo" );
        } else
          SetValue( "DefInfo", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefInfoId {
      get { return IsManaged ? ( string )GetValue( "DefInfoId" ) : _DefInfoId; }
      set {
        if (IsManaged == false) {
          _DefInfoId = value;
          RaisePropertyChanged( "DefInfoId" );
        } else
          SetValue( "DefInfoId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string DefInfoArchiveId {
      get { return IsManaged ? ( string )GetValue( "DefInfoArchiveId" ) : _DefInfoArchiveId; }
      set {
        if (IsManaged == false) {
          _DefInfoArchiveId = value;
          RaisePropertyChanged( "DefInfoArchiveId" );
        } else
          SetValue( "DefInfoArchiveId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string UsageDat {
      get { return IsManaged ? ( string )GetValue( "UsageDat" ) : _UsageDat; }
      set {
        if (IsManaged == false) {
          _UsageDat = value;
          RaisePropertyChanged( "UsageDat" );
        } else
          SetValue( "UsageDat", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string UsageDatId {
      get { return IsManaged ? ( string )GetValue( "UsageDatId" ) : _UsageDatId; }
      set {
        if (IsManaged == false) {
          _UsageDatId = value;
          RaisePropertyChanged( "UsageDatId" );
        } else
          SetValue( "UsageDatId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string UsageDatArchiveId {
      get { return IsManaged ? ( string )GetValue( "UsageDatArchiveId" ) : _UsageDatArchiveId; }
      set {
        if (IsManaged == false) {
          _UsageDatArchiveId = value;
          RaisePropertyChanged( "UsageDatArchiveId" );
        } else
          SetValue( "UsageDatArchiveId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string Usage2Type {
      get { return IsManaged ? ( string )GetValue( "Usage2Type" ) : _Usage2Type; }
      set {
        if (IsManaged == false) {
          _Usage2Type = value;
          RaisePropertyChanged( "Usage2Type" );
        } else
          SetValue( "Usage2Type", value );
      }
    }

    /// <summary>
    /// Usage2 has no ArchiveId column, unlike DefInfo, UsageDat, CatalogDat and Grd, which each
    /// have one.
    /// </summary>
    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string Usage2 {
      get { return IsManaged ? ( string )GetValue( "Usage2" ) : _Usage2; }
      set {
        if (IsManaged == false) {
          _Usage2 = value;
          RaisePropertyChanged( "Usage2" );
        } else
          SetValue( "Usage2", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string Usage2Id {
      get { return IsManaged ? ( string )GetValue( "Usage2Id" ) : _Usage2Id; }
      set {
        if (IsManaged == false) {
          _Usage2Id = value;
          RaisePropertyChanged( "Usage2Id" );
        } else
          SetValue( "Usage2Id", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string CatalogDat {
      get { return IsManaged ? ( string )GetValue( "CatalogDat" ) : _CatalogDat; }
      set {
        if (IsManaged == false) {
          _CatalogDat = value;
          RaisePropertyChanged( "CatalogDat" );
        } else
          SetValue( "CatalogDat", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string CatalogDatId {
      get { return IsManaged ? ( string )GetValue( "CatalogDatId" ) : _CatalogDatId; }
      set {
        if (IsManaged == false) {
          _CatalogDatId = value;
          RaisePropertyChanged( "CatalogDatId" );
        } else
          SetValue( "CatalogDatId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string CatalogDatArchiveId {
      get { return IsManaged ? ( string )GetValue( "CatalogDatArchiveId" ) : _CatalogDatArchiveId; }
      set {
        if (IsManaged == false) {
          _CatalogDatArchiveId = value;
          RaisePropertyChanged( "CatalogDatArchiveId" );
        } else
          SetValue( "CatalogDatArchiveId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string Grd {
      get { return IsManaged ? ( string )GetValue( "Grd" ) : _Grd; }
      set {
        if (IsManaged == false) {
          _Grd = value;
          RaisePropertyChanged( "Grd" );
        } else
          SetValue( "Grd", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string GrdId {
      get { return IsManaged ? ( string )GetValue( "GrdId" ) : _GrdId; }
      set {
        if (IsManaged == false) {
          _GrdId = value;
          RaisePropertyChanged( "GrdId" );
        } else
          SetValue( "GrdId", value );
      }
    }

    [DoNotNotify]
    [PreserveAttribute]
    [WovenProperty]
    public string GrdArchiveId {
      get { return IsManaged ? ( string )GetValue( "GrdArchiveId" ) : _GrdArchiveId; }
      set {
        if (IsManaged == false) {
          _GrdArchiveId = value;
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
    /// ignore them.
    /// </summary>
    string _Id;
    string _ProductShortNameStr;
    string _DefName;
    string _DirName;
    string _DefType;
    string _DefDir;
    string _DefDirId;
    string _DefInfo;
    string _DefInfoId;
    string _DefInfoArchiveId;
    string _UsageDat;
    string _UsageDatId;
    string _UsageDatArchiveId;
    string _Usage2Type;
    string _Usage2;
    string _Usage2Id;
    string _CatalogDat;
    string _CatalogDatId;
    string _CatalogDatArchiveId;
    string _Grd;
    string _GrdId;
    /// <summary>
    /// Each field needs a matching line in CopyToRealm. If a field is left out there, a value set
    /// on it before the add stays only in memory and never reaches the database.
    /// </summary>
    string _GrdArchiveId;

    /// <summary>
    /// The Woven attribute on SyvenorDef names this class, which links the type to the helper that
    /// creates, copies and keys its instances.
    /// </summary>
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
        // The setters reach the database only because the instance is already managed when this
        // runs; on an unmanaged object each line would just write a field back onto itself and
        // raise its event. For example, with skipDefaults true and only _DefName set to "a", one
        // SetValue call writes DefName and the 20 other columns keep their stored values. With
        // skipDefaults false, all 21 are written, nulls included.
        var typedInstance = ( SyvenorDef )instance;
        if (!skipDefaults || ( typedInstance._ProductShortNameStr != null ))
          typedInstance.ProductShortNameStr = typedInstance._ProductShortNameStr;
        if (!skipDefaults || ( typedInstance._DefName != null ))
          typedInstance.DefName = typedInstance._DefName;
        if (!skipDefaults || ( typedInstance._DirName != null ))
          typedInstance.DirName = typedInstance._DirName;
        if (!skipDefaults || ( typedInstance._DefType != null ))
          typedInstance.DefType = typedInstance._DefType;
        if (!skipDefaults || ( typedInstance._DefDir != null ))
          typedInstance.DefDir = typedInstance._DefDir;
        if (!skipDefaults || ( typedInstance._DefDirId != null ))
          typedInstance.DefDirId = typedInstance._DefDirId;
        if (!skipDefaults || ( typedInstance._DefInfo != null ))
          typedInstance.DefInfo = typedInstance._DefInfo;
        if (!skipDefaults || ( typedInstance._DefInfoId != null ))
          typedInstance.DefInfoId = typedInstance._DefInfoId;
        if (!skipDefaults || ( typedInstance._DefInfoArchiveId != null ))
          typedInstance.DefInfoArchiveId = typedInstance._DefInfoArchiveId;
        if (!skipDefaults || ( typedInstance._UsageDat != null ))
          typedInstance.UsageDat = typedInstance._UsageDat;
        if (!skipDefaults || ( typedInstance._UsageDatId != null ))
          typedInstance.UsageDatId = typedInstance._UsageDatId;
        if (!skipDefaults || ( typedInstance._UsageDatArchiveId != null ))
          typedInstance.UsageDatArchiveId = typedInstance._UsageDatArchiveId;
        if (!skipDefaults || ( typedInstance._Usage2Type != null ))
          typedInstance.Usage2Type = typedInstance._Usage2Type;
        if (!skipDefaults || ( typedInstance._Usage2 != null ))
          typedInstance.Usage2 = typedInstance._Usage2;
        if (!skipDefaults || ( typedInstance._Usage2Id != null ))
          typedInstance.Usage2Id = typedInstance._Usage2Id;
        if (!skipDefaults || ( typedInstance._CatalogDat != null ))
          typedInstance.CatalogDat = typedInstance._CatalogDat;
        if (!skipDefaults || ( typedInstance._CatalogDatId != null ))
          typedInstance.CatalogDatId = typedInstance._CatalogDatId;
        if (!skipDefaults || ( typedInstance._CatalogDatArchiveId != null ))
          typedInstance.CatalogDatArchiveId = typedInstance._CatalogDatArchiveId;
        if (!skipDefaults || ( typedInstance._Grd != null ))
          typedInstance.Grd = typedInstance._Grd;
        if (!skipDefaults || ( typedInstance._GrdId != null ))
          typedInstance.GrdId = typedInstance._GrdId;
        if (!skipDefaults || ( typedInstance._GrdArchiveId != null ))
          typedInstance.GrdArchiveId = typedInstance._GrdArchiveId;
      }

      public IRealmObjectBase CreateInstance() {
        // Returns a new unmanaged object whose fields are all null, because the parameterless
        // constructor sets nothing.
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
        // The cast throws InvalidCastException for any other object type. Id is read through its
        // getter, so on an unmanaged instance it returns _Id. For example, an Id of "a1" becomes a
        // string RealmValue "a1", and the method returns true.
        value = ( ( SyvenorDef )instance ).Id;
        return true;
      }
    }
  }
}
