namespace Diag.Database.Models.Win;

/// <summary>
/// One processor feature flag with its display text, enum name and on or off state; stored without
/// a primary key, so adding the same feature twice keeps two objects.
/// </summary>
[Realms.WovenAttribute(typeof (RealmHelper))]
[Realms.PreserveAttribute(true, false)]
public sealed class WinCpuFeature : Realms.RealmObject
{
  private string displayName;
  private string enumName;
  private bool isEnabled;

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public string DisplayName
  {
    get
    {
        if (base.IsManaged)
        {
          return (string)this.GetValue("DisplayName");
        }
        return this.displayName;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.displayName = value;
          this.RaisePropertyChanged("DisplayName");
        }
        else
        {
          this.SetValue("DisplayName", value);
        }
    }
  }

  /// <summary>
  /// Holds the CpuFeature member name as text, so renaming an enum member changes how stored values
  /// map back in ModeType.
  /// </summary>
  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public string EnumName
  {
    get
    {
        if (base.IsManaged)
        {
          return (string)this.GetValue("EnumName");
        }
        return this.enumName;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.enumName = value;
          this.RaisePropertyChanged("EnumName");
        }
        else
        {
          this.SetValue("EnumName", value);
        }
    }
  }

  /// <summary>
  /// Computed on each read and not persisted; it is derived entirely from EnumName, so it has no
  /// setter and is not woven.
  /// </summary>
  public Enums.CpuFeature ModeType => Diag.Lib.SdConvert.GetEnum<Enums.CpuFeature>(EnumName);

  [Realms.WovenPropertyAttribute]
  [Realms.PreserveAttribute]
  [PropertyChanged.DoNotNotify]
  public bool IsEnabled
  {
    get
    {
        if (base.IsManaged)
        {
          return (bool)this.GetValue("IsEnabled");
        }
        return this.isEnabled;
    }
    set
    {
        if (!this.IsManaged)
        {
          this.isEnabled = value;
          this.RaisePropertyChanged("IsEnabled");
        }
        else
        {
          this.SetValue("IsEnabled", value);
        }
    }
  }

  [Realms.PreserveAttribute]
  public WinCpuFeature()
  {
  }

  public class Enums
  {
    /// <summary>
    /// Flags over ulong so that all 64 bit positions, up to 0x8000000000000000 for the highest
    /// member, fit in one value and several features can be combined with bitwise OR.
    /// </summary>
    [System.Flags]
    public enum CpuFeature : ulong
    {
      /// <summary>
      /// Zero is kept for None so a combined value with no bits set reads as None rather than as a
      /// real feature.
      /// </summary>
      None = 0x0uL,
      // Device supports SSE v3
      Extension_SSE3 = 0x1uL,
      // Device supports carry-less multiplication
      Instruction_PCLMULQDQ = 0x2uL,
      // Device includes the 64-bit Debug Store hardware feature
      Feature_DebugStore_64bit = 0x4uL,
      Instruction_MONITOR_MWAIT = 0x8uL,
      // The 64-bit DS area uses a CPL qualified DS hardware feature
      Feature_DebugStore_CPLQualified = 0x10uL,
      // Virtual machine extension hardware is available
      Extension_VirtualMachine = 0x20uL,
      Extension_SaferMode = 0x40uL,
      // Device includes enhanced SpeedStep functionality
      Feature_EnhancedSpeedStep = 0x80uL,
      // Device includes support for TM2
      Feature_ThermalMonitor2 = 0x100uL,
      // Device supports supplemental SSE v3
      Extension_SSSE3 = 0x200uL,
      // Device support for context identifiers
      Feature_ContextID = 0x400uL,
      // Device supports fused multiply-add instruction.
      Instruction_FMA3 = 0x1000uL,
      Instruction_CMPXCHG16B = 0x2000uL,
      Feature_XTPtr_CanDisableTaskPriorityMsgs = 0x4000uL,
      Feature_PerfmonAndDebug = 0x8000uL,
      /// <summary>
      /// Bit 0x10000 is not assigned between Feature_PerfmonAndDebug and Feature_ProcessContextIDs.
      /// </summary>
      Feature_ProcessContextIDs = 0x20000uL,
      Feature_DirectCacheForDMAWrites = 0x40000uL,
      Extension_SSE4_1 = 0x80000uL,
      Extension_SSE4_2 = 0x100000uL,
      Feature_x2APIC = 0x200000uL,
      Instruction_MOVBE = 0x400000uL,
      Instruction_POPCNT = 0x800000uL,
      Feature_APIC_TSCDeadline = 0x1000000uL,
      Extension_AES = 0x2000000uL,
      Instruction_XSAVE = 0x4000000uL,
      Instruction_XSAVE_EnabledByOS = 0x8000000uL,
      // Extensions supported such as avx1.
      Extension_AdvancedVector = 0x10000000uL,
      Feature_HalfPrecisionFloatingPoint = 0x20000000uL,
      Feature_OnChipRandomNumberGen = 0x40000000uL,
      // Software is running under a hypervisor
      RunState_Hypervisor = 0x80000000uL,
      Feature_FPU = 0x100000000uL,
      // Virtual 8086 mode enhancements
      Extension_VirtualMode = 0x200000000uL,
      // Support for I/O breakpoints and DR6, DR7 registers.
      Extension_Debugging = 0x400000000uL,
      // Support for page size extensions.
      Extension_PageSize = 0x800000000uL,
      // Support for RDTSC and RDTSCP instructions.
      Feature_TimeStampCounter = 0x1000000000uL,
      // Support for RDMSR and WRMSR instructions for access to MSRs..
      Feature_ModelSpecificRegisters = 0x2000000000uL,
      // Support for physical address extensions (PAE) and 2 MB pages
      Feature_PhysicalAddressExtension = 0x4000000000uL,
      // Device supports machine check exceptions (#MC) and contains an internal MCE exception handler.
      Feature_MachineCheckException = 0x8000000000uL,
      Instruction_CMPXCHG8 = 0x10000000000uL,
      Feature_APIC = 0x20000000000uL,
      /// <summary>
      /// Bit 0x40000000000 is not assigned, so Feature_APIC is followed directly by
      /// Instruction_SYSENTER_SYSEXIT.
      /// </summary>
      Instruction_SYSENTER_SYSEXIT = 0x80000000000uL,
      Feature_MemoryTypeRangeRegisters = 0x100000000000uL,
      Feature_PageGlobalEnableBit = 0x200000000000uL,
      // Device exposes MCA support.
      Feature_MachineCheckArchitecture = 0x400000000000uL,
      Instruction_FCMOV = 0x800000000000uL,
      Feature_PageAttributeTable = 0x1000000000000uL,
      Feature_36bitHugePages = 0x2000000000000uL,
      Feature_ProcessorSerialNumber = 0x4000000000000uL,
      // Device supports CLFLUSH instruction cache flush.
      Instruction_CLFLUSH = 0x8000000000000uL,
      /// <summary>
      /// Bit 0x10000000000000 is not assigned between Instruction_CLFLUSH and Feature_DebugStore.
      /// </summary>
      Feature_DebugStore = 0x20000000000000uL,
      // Device includes ACPI thermal controls.
      Feature_ACPI_ThermalControl = 0x40000000000000uL,
      Extension_MMX = 0x80000000000000uL,
      Instruction_FXSAVE = 0x100000000000000uL,
      Extension_SSE = 0x200000000000000uL,
      Extension_SSE2 = 0x400000000000000uL,
      Feature_SelfSnoopCache = 0x800000000000000uL,
      Feature_Hyperthreading = 0x1000000000000000uL,
      Feature_ThermalMonitor = 0x2000000000000000uL,
      RunState_IA64_Emulating_x86 = 0x4000000000000000uL,
      Feature_PendingBreakEnableWakeupSupport = 0x8000000000000000uL
    }
  }

  /// <summary>
  /// Realm helper for WinCpuFeature; it follows the same copy and no-key rules as the WinCpu
  /// helper.
  /// </summary>
  private class RealmHelper : Realms.Weaving.IRealmObjectHelper
  {
    [Realms.PreserveAttribute]
    public RealmHelper()
    {
    }

    public Realms.IRealmObjectBase CreateInstance()
    {
            return new WinCpuFeature();
    }

    public Realms.ManagedAccessor CreateAccessor()
    {
            return null;
    }

    [Realms.PreserveAttribute]
    public void CopyToRealm(Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
    {
        var typedInstance = (WinCpuFeature)instance;
        // With skipDefaults set, a null name or a false IsEnabled is not written and the realm
        // default stays in place.
        if (!skipDefaults || typedInstance.displayName != default(string))
        {
          typedInstance.DisplayName = typedInstance.displayName;
        }
        if (!skipDefaults || typedInstance.enumName != default(string))
        {
          typedInstance.EnumName = typedInstance.enumName;
        }
        if (!skipDefaults || typedInstance.isEnabled != default(bool))
        {
          typedInstance.IsEnabled = typedInstance.isEnabled;
        }
    }

    [Realms.PreserveAttribute]
    public bool TryGetPrimaryKeyValue(Realms.IRealmObjectBase instance, out Realms.RealmValue value)
    {
            value = Realms.RealmValue.Null;
            return false;
    }
  }
}
