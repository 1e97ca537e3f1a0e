/*
 * Stores a snapshot of a Windows CPU as a Realm object: core and thread counts, clock speed as
 * numbers and as text, name strings, and flags for single-core, hyper-threading, multicore and
 * multiprocessor state. Each property uses a private backing field until the object is managed by
 * a realm. After that it reads and writes realm storage by property name. When the object is
 * added, the nested RealmHelper copies those fields into storage through the same setters, and
 * Clone makes a detached unmanaged copy.
 */
namespace Diag.Database.Models.Win;

/// <summary>
/// The Woven attribute names RealmHelper as the type the Realm library uses to create instances and
/// copy field values into storage, so the helper's CopyToRealm must stay in step with the property
/// list below.
/// </summary>
[Realms.WovenAttribute(typeof (RealmHelper))]
[Realms.PreserveAttribute(true, false)]
public sealed class WinCpu : Realms.RealmObject, Diag.Database.Models.IRealmCloneable<WinCpu>, Diag.Database.Models.IRealmCloneable
{
  /// <summary>
  /// Backing fields hold values only while the object is unmanaged; once IsManaged is true the
  /// getters ignore them and read realm storage, so a field changed after that point is never seen
  /// through the properties.
  /// </summary>
  private int totalCores;
  private int totalThreads;
  private int mhz;
  private string mhzStr;
  private float ghz;
  private string ghzStr;
  private string model;
  private string processor;
  private string identifier;
  private string vendorIdentifier;
  private bool isSingleCore;
  private bool isHyperThreadingCapable;
  private bool isHyperThreadingEnabled;
  private bool isMulticoreCapable;
  private bool isMulticoreEnabled;
  private bool isMultiProcessorEnabled;

  /// <summary>
  /// DoNotNotify keeps the PropertyChanged weaver from injecting its own notification, since this
  /// setter raises it itself on the unmanaged path.
  /// </summary>
  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public int TotalCores
  {
    get
    {
        // A managed object reads from realm storage under the string key, which must name this
        // persisted property; an unmanaged one returns the backing field.
        if (base.IsManaged)
        {
          return (int)this.GetValue("TotalCores");
        }
        return this.totalCores;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.totalCores = value;
          // Only the unmanaged branch raises PropertyChanged here; once managed, the write goes to
          // realm storage through SetValue and the backing field keeps its old value.
          this.RaisePropertyChanged("TotalCores");
        }
        else
        {
          this.SetValue("TotalCores", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public int TotalThreads
  {
    get
    {
        if (base.IsManaged)
        {
          // Nothing ties TotalThreads to TotalCores; any int is stored as given, including zero or
          // a negative value.
          return (int)this.GetValue("TotalThreads");
        }
        return this.totalThreads;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.totalThreads = value;
          this.RaisePropertyChanged("TotalThreads");
        }
        else
        {
          this.SetValue("TotalThreads", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public int Mhz
  {
    get
    {
        if (base.IsManaged)
        {
          // Mhz and MhzStr are stored independently; nothing here keeps the text in step with the
          // number, so a caller that changes one must update the other itself.
          return (int)this.GetValue("Mhz");
        }
        return this.mhz;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.mhz = value;
          this.RaisePropertyChanged("Mhz");
        }
        else
        {
          this.SetValue("Mhz", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public string MhzStr
  {
    get
    {
        if (base.IsManaged)
        {
          return (string)this.GetValue("MhzStr");
        }
        return this.mhzStr;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.mhzStr = value;
          this.RaisePropertyChanged("MhzStr");
        }
        else
        {
          this.SetValue("MhzStr", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public float Ghz
  {
    get
    {
        if (base.IsManaged)
        {
          // Ghz is a float and GhzStr a separate string; as with Mhz, neither is derived from the
          // other or from Mhz.
          return (float)this.GetValue("Ghz");
        }
        return this.ghz;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.ghz = value;
          this.RaisePropertyChanged("Ghz");
        }
        else
        {
          this.SetValue("Ghz", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public string GhzStr
  {
    get
    {
        if (base.IsManaged)
        {
          return (string)this.GetValue("GhzStr");
        }
        return this.ghzStr;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.ghzStr = value;
          this.RaisePropertyChanged("GhzStr");
        }
        else
        {
          this.SetValue("GhzStr", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public string Model
  {
    get
    {
        if (base.IsManaged)
        {
          return (string)this.GetValue("Model");
        }
        return this.model;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.model = value;
          this.RaisePropertyChanged("Model");
        }
        else
        {
          this.SetValue("Model", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public string Processor
  {
    get
    {
        if (base.IsManaged)
        {
          return (string)this.GetValue("Processor");
        }
        return this.processor;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.processor = value;
          this.RaisePropertyChanged("Processor");
        }
        else
        {
          this.SetValue("Processor", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public string Identifier
  {
    get
    {
        if (base.IsManaged)
        {
          // Identifier and VendorIdentifier are stored exactly as given; nothing here parses them
          // or checks them against Model or Processor.
          return (string)this.GetValue("Identifier");
        }
        return this.identifier;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.identifier = value;
          this.RaisePropertyChanged("Identifier");
        }
        else
        {
          this.SetValue("Identifier", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public string VendorIdentifier
  {
    get
    {
        if (base.IsManaged)
        {
          return (string)this.GetValue("VendorIdentifier");
        }
        return this.vendorIdentifier;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.vendorIdentifier = value;
          this.RaisePropertyChanged("VendorIdentifier");
        }
        else
        {
          this.SetValue("VendorIdentifier", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public bool IsSingleCore
  {
    get
    {
        if (base.IsManaged)
        {
          // The six flags are independent booleans; no rule in this class stops, for example,
          // IsSingleCore and IsMulticoreEnabled from both being true.
          return (bool)this.GetValue("IsSingleCore");
        }
        return this.isSingleCore;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.isSingleCore = value;
          this.RaisePropertyChanged("IsSingleCore");
        }
        else
        {
          this.SetValue("IsSingleCore", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public bool IsHyperThreadingCapable
  {
    get
    {
        if (base.IsManaged)
        {
          return (bool)this.GetValue("IsHyperThreadingCapable");
        }
        return this.isHyperThreadingCapable;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.isHyperThreadingCapable = value;
          this.RaisePropertyChanged("IsHyperThreadingCapable");
        }
        else
        {
          this.SetValue("IsHyperThreadingCapable", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public bool IsHyperThreadingEnabled
  {
    get
    {
        if (base.IsManaged)
        {
          return (bool)this.GetValue("IsHyperThreadingEnabled");
        }
        return this.isHyperThreadingEnabled;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.isHyperThreadingEnabled = value;
          this.RaisePropertyChanged("IsHyperThreadingEnabled");
        }
        else
        {
          this.SetValue("IsHyperThreadingEnabled", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public bool IsMulticoreCapable
  {
    get
    {
        if (base.IsManaged)
        {
          return (bool)this.GetValue("IsMulticoreCapable");
        }
        return this.isMulticoreCapable;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.isMulticoreCapable = value;
          this.RaisePropertyChanged("IsMulticoreCapable");
        }
        else
        {
          this.SetValue("IsMulticoreCapable", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public bool IsMulticoreEnabled
  {
    get
    {
        if (base.IsManaged)
        {
          return (bool)this.GetValue("IsMulticoreEnabled");
        }
        return this.isMulticoreEnabled;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.isMulticoreEnabled = value;
          this.RaisePropertyChanged("IsMulticoreEnabled");
        }
        else
        {
          this.SetValue("IsMulticoreEnabled", value);
        }
    }
  }

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public bool IsMultiProcessorEnabled
  {
    get
    {
        if (base.IsManaged)
        {
          return (bool)this.GetValue("IsMultiProcessorEnabled");
        }
        return this.isMultiProcessorEnabled;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.isMultiProcessorEnabled = value;
          this.RaisePropertyChanged("IsMultiProcessorEnabled");
        }
        else
        {
          this.SetValue("IsMultiProcessorEnabled", value);
        }
    }
  }

  /// <summary>
  /// Builds a new unmanaged WinCpu by reading every property through its getter, so a managed
  /// source is read from realm storage and the copy is detached: changing it does not touch the
  /// stored object. Each assignment raises PropertyChanged on the new instance because it is
  /// unmanaged.
  /// </summary>
  public WinCpu Clone()
  {
    return new WinCpu {TotalCores = this.TotalCores, TotalThreads = this.TotalThreads, Mhz = this.Mhz, MhzStr = this.MhzStr, Ghz = this.Ghz, GhzStr = this.GhzStr, Model = this.Model, Processor = this.Processor, Identifier = this.Identifier, VendorIdentifier = this.VendorIdentifier, IsSingleCore = this.IsSingleCore, IsHyperThreadingCapable = this.IsHyperThreadingCapable, IsHyperThreadingEnabled = this.IsHyperThreadingEnabled, IsMulticoreCapable = this.IsMulticoreCapable, IsMulticoreEnabled = this.IsMulticoreEnabled, IsMultiProcessorEnabled = this.IsMultiProcessorEnabled};
  }

  /// <summary>
  /// Returns the typed clone as object for callers that only know the non-generic IRealmCloneable
  /// interface.
  /// </summary>
  public object CloneAsObject()
  {
    return Clone();
  }

  /// <summary>
  /// This parameterless constructor is used by RealmHelper.CreateInstance and by the initializer in
  /// Clone; Preserve keeps it from being trimmed away.
  /// </summary>
  [Realms.PreserveAttribute]
  public WinCpu()
  {
  }

  /// <summary>
  /// Per-type helper the Realm library uses for WinCpu, found through the Woven attribute on the
  /// class.
  /// </summary>
  private class RealmHelper : Realms.Weaving.IRealmObjectHelper
  {
    [Realms.PreserveAttribute]
    public RealmHelper()
    {
    }

    public Realms.IRealmObjectBase CreateInstance()
    {
            return new WinCpu();
    }

    public Realms.ManagedAccessor CreateAccessor()
    {
            return null;
    }

    [Realms.PreserveAttribute]
    public void CopyToRealm(Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
    {
        var typedInstance = (WinCpu)instance;
        // Example: with skipDefaults true and totalCores 0, the TotalCores write is skipped; with
        // totalCores 8 it is written as 8.
        if (!skipDefaults || typedInstance.totalCores != default(int))
        {
          // Assigning the field to its own property is what moves the value into storage; on an
          // unmanaged instance the same line would only rewrite the field and raise
          // PropertyChanged.
          typedInstance.TotalCores = typedInstance.totalCores;
        }
        if (!skipDefaults || typedInstance.totalThreads != default(int))
        {
          typedInstance.TotalThreads = typedInstance.totalThreads;
        }
        if (!skipDefaults || typedInstance.mhz != default(int))
        {
          typedInstance.Mhz = typedInstance.mhz;
        }
        // Strings are compared against null, so an empty string is not treated as a default and is
        // still written when skipDefaults is true.
        if (!skipDefaults || typedInstance.mhzStr != default(string))
        {
          typedInstance.MhzStr = typedInstance.mhzStr;
        }
        // Comparing with 0f also treats negative zero as the default and skips it, while NaN
        // compares unequal to zero and is written.
        if (!skipDefaults || typedInstance.ghz != default(float))
        {
          typedInstance.Ghz = typedInstance.ghz;
        }
        if (!skipDefaults || typedInstance.ghzStr != default(string))
        {
          typedInstance.GhzStr = typedInstance.ghzStr;
        }
        if (!skipDefaults || typedInstance.model != default(string))
        {
          typedInstance.Model = typedInstance.model;
        }
        if (!skipDefaults || typedInstance.processor != default(string))
        {
          typedInstance.Processor = typedInstance.processor;
        }
        if (!skipDefaults || typedInstance.identifier != default(string))
        {
          typedInstance.Identifier = typedInstance.identifier;
        }
        if (!skipDefaults || typedInstance.vendorIdentifier != default(string))
        {
          typedInstance.VendorIdentifier = typedInstance.vendorIdentifier;
        }
        // For the flags, only true is written when skipDefaults is true; a false flag leaves the
        // stored value unchanged.
        if (!skipDefaults || typedInstance.isSingleCore != default(bool))
        {
          typedInstance.IsSingleCore = typedInstance.isSingleCore;
        }
        if (!skipDefaults || typedInstance.isHyperThreadingCapable != default(bool))
        {
          typedInstance.IsHyperThreadingCapable = typedInstance.isHyperThreadingCapable;
        }
        if (!skipDefaults || typedInstance.isHyperThreadingEnabled != default(bool))
        {
          typedInstance.IsHyperThreadingEnabled = typedInstance.isHyperThreadingEnabled;
        }
        if (!skipDefaults || typedInstance.isMulticoreCapable != default(bool))
        {
          typedInstance.IsMulticoreCapable = typedInstance.isMulticoreCapable;
        }
        if (!skipDefaults || typedInstance.isMulticoreEnabled != default(bool))
        {
          typedInstance.IsMulticoreEnabled = typedInstance.isMulticoreEnabled;
        }
        if (!skipDefaults || typedInstance.isMultiProcessorEnabled != default(bool))
        {
          typedInstance.IsMultiProcessorEnabled = typedInstance.isMultiProcessorEnabled;
        }
    }

    /// <summary>
    /// WinCpu declares no primary key, so the helper reports a Null key value and returns false.
    /// </summary>
    [Realms.PreserveAttribute]
    public bool TryGetPrimaryKeyValue(Realms.IRealmObjectBase instance, out Realms.RealmValue value)
    {
            value = Realms.RealmValue.Null;
            return false;
    }
  }
}
