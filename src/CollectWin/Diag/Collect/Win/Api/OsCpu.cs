/*
 * Reads CPU identity from the registry key for processor 0, and per-logical-processor topology and
 * feature bits from a native helper library, then queues the results as database rows. OnExecute
 * builds a WinCpuCache with CreateWinCpu. It then lets Features fill in threading flags and core
 * and thread counts while queuing one WinCpuFeatureCache row per listed feature, and finally
 * queues the CPU row itself. GetCpuInfoCpuId decodes the native buffer as nine 16-bit words per
 * logical CPU. The nested GroupAffinity, LogicalCpu, CpuCore and CpuPackage types model
 * processor-group affinity masks and topology ordering.
 */
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdCmdLog;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Diag.Collect.Win.Api
{
	public class OsCpu : DbWriteCmd
	{

		public override string NameSpace => new ObjectName().Namespace;

		protected override string InitialTitle => "Collecting Cpu Information";

		/// <summary>
		/// Features must run before Enqueue(winCpu) because it sets TotalCores, TotalThreads and
		/// the threading booleans on the same object. The feature rows it queues therefore go out
		/// ahead of the CPU row. Cancellation yields a Canceled result without logging. Any other
		/// exception is logged against this command and turned into an error result carrying its
		/// message.
		/// </summary>
		protected override CmdResult OnExecute(UserData userData, Message message)
		{
			try
			{
				var winCpu = CreateWinCpu();
				Features(userData.DbConfig.PlatformId, winCpu, message);
				Enqueue(winCpu, message);

				return CmdResult.Ok();
			}
			catch (OperationCanceledException)
			{
				return CmdResult.Canceled();
			}
			catch (Exception e)
			{
				e.LogDatabase(this);
				return CmdResult.ErrorExceptionReported(e.Message);
			}
		}

		/// <summary>
		/// Reads only processor 0's registry subkey, so name, identifier and vendor describe that
		/// processor alone. If the key cannot be opened, the empty cache is returned at once, and
		/// the MHz and GHz strings are left unset as well.
		/// </summary>
		private WinCpuCache CreateWinCpu()
		{
			WinCpuCache winCpu = new WinCpuCache();
			using (var rKey = new Registry.RegKey(OsRedirection.OsDefault, @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0", false).Open())
			{
				if (!rKey.IsValid)
					return winCpu;

				winCpu.Mhz = rKey.GetValue("~MHz").IntValue;
				winCpu.Processor = rKey.GetValue("ProcessorNameString").StringValue;
				winCpu.Identifier = rKey.GetValue("Identifier").StringValue;
				// Model prefers the processor name string and falls back to the Identifier value
				// when ProcessorNameString is null or empty.
				winCpu.Model = winCpu.Processor.IsNullOrEmpty() ? winCpu.Identifier : winCpu.Processor;
				winCpu.VendorIdentifier = rKey.GetValue("VendorIdentifier").StringValue;
			}
			winCpu.MhzStr = $@"{winCpu.Mhz} MHz";
			// Dividing by the float 1000.0f avoids integer division: 2904 MHz gives 2.904, and the
			// rounding below turns that into "2.9 GHz", with the decimal separator following the
			// current culture.
			winCpu.Ghz = winCpu.Mhz / 1000.0f;
			winCpu.GhzStr = $@"{Math.Round(winCpu.Ghz, 2)} GHz";

			return winCpu;
		}

		/// <summary>
		/// Fetches topology and feature data in one native round, then derives counts. TotalThreads
		/// is the number of decoded logical CPUs, and TotalCores is the number of distinct CoreId
		/// values among them.
		/// </summary>
		private void Features(Diag.SdOs.PlatformId platformId, WinCpuCache winCpu, Message message)
		{
			Database.Models.Win.WinCpuFeature.Enums.CpuFeature winCpuFeatures;
			List<LogicalCpu> logicalCpus;
			CpuInfoFlags cpuInfoFlags = GetCpuInfoCpuId(platformId, out logicalCpus, out winCpuFeatures);
			SetThreadingFlags(winCpu, cpuInfoFlags);
			SetWinCpuFeatures(winCpuFeatures, message);

			// For logical CPUs with core ids 0, 0, 1, 1 the grouping yields two groups, so
			// TotalCores is 2 while TotalThreads is 4. If the native data was rejected, the list
			// is empty and both counts are 0.
			int totalCores = logicalCpus.GroupBy(p => p.CoreId).Select(g => g.FirstOrDefault()).ToList().Count;
			winCpu.TotalCores = totalCores;
			winCpu.TotalThreads = logicalCpus.Count;
		}

		/// <summary>
		/// Uses a two-call pattern: the first Get, with a null buffer and zero count, gives the
		/// number of 16-bit words needed, and the second fills a buffer of that size. The native
		/// library is picked by whether the platform id reports 64-bit Windows. On any early return
		/// the list stays empty and the features stay 0, but the flags from the latest call are
		/// still returned.
		/// </summary>
		private static CpuInfoFlags GetCpuInfoCpuId(Diag.SdOs.PlatformId platformId, out List<LogicalCpu> logicalCpus, out Database.Models.Win.WinCpuFeature.Enums.CpuFeature cpuFeatures)
		{
			CpuInfo cpuInfo;
			if (platformId.IsWin64())
				cpuInfo = new CpuInfo64();
			else
			{
				cpuInfo = new CpuInfo32();
			}

			cpuFeatures = 0;
			logicalCpus = new List<LogicalCpu>();
			CpuInfoFlags cpuInfoFlags;
			int count = cpuInfo.Get(null, 0, out cpuInfoFlags);
			if (count <= 0)
				return cpuInfoFlags;

			// The word count must be an exact multiple of nine, one record per logical CPU. A
			// different count on the second call, or a partial record, discards all data.
			var info = new Int16[count];
			int c;
			if ((c = cpuInfo.Get(info, count, out cpuInfoFlags)) != count || count % 9 != 0)
				return cpuInfoFlags;

			for (var x = 0; x < count; x += 9)
			{
				// Record layout: words 0 to 4 are package, core, thread, group and affinity bit.
				// Words 5 to 8 hold the 64-bit feature mask, least significant word first.
				logicalCpus.Add(new LogicalCpu(info[x], info[x + 1], info[x + 2], info[x + 3], info[x + 4]));
				// Features from every logical CPU are OR-ed together, so a feature reported by any
				// one of them counts as present.
				cpuFeatures |= TranslateCpuFeatures(info[x + 8], info[x + 7], info[x + 6], info[x + 5]);
			}

			return cpuInfoFlags;
		}

		/// <summary>
		/// Single is zero, so equality means no flag was set at all. In that case the CPU is marked
		/// single-core and every other threading boolean keeps its default.
		/// </summary>
		private void SetThreadingFlags(WinCpuCache winCpu, CpuInfoFlags cpuInfoFlags)
		{
			if (cpuInfoFlags == CpuInfoFlags.Single)
			{
				winCpu.IsSingleCore = true;
				return;
			}

			winCpu.IsHyperThreadingCapable = IsCpuInfoFlag(cpuInfoFlags, CpuInfoFlags.HyperthreadingCapable);
			winCpu.IsHyperThreadingEnabled = IsCpuInfoFlag(cpuInfoFlags, CpuInfoFlags.HyperthreadingEnabled);
			winCpu.IsMulticoreCapable = IsCpuInfoFlag(cpuInfoFlags, CpuInfoFlags.MulticoreCapable);
			winCpu.IsMulticoreEnabled = IsCpuInfoFlag(cpuInfoFlags, CpuInfoFlags.MulticoreEnabled);
			winCpu.IsMultiProcessorEnabled = IsCpuInfoFlag(cpuInfoFlags, CpuInfoFlags.MultiProcessorEnabled);
		}

		/// <summary>
		/// Queues one row for each listed feature whether or not it is present, with IsEnabled
		/// recording presence. The stored set therefore covers the same features on every run of
		/// this method.
		/// </summary>
		private void SetWinCpuFeatures(Database.Models.Win.WinCpuFeature.Enums.CpuFeature features, Message message)
		{
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_SSE3, @"SSE3 instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_PCLMULQDQ, @"PCLMULQDQ instruction support", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_DebugStore_64bit, @"64-Bit debug store", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_MONITOR_MWAIT, @"MONITOR and MWAIT instructions for SSE3", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_DebugStore_CPLQualified, @"CPL qualified debug store", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_VirtualMachine, @"Virtual Machine Extensions (VMX)", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_SaferMode, @"Safer Mode Extensions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_EnhancedSpeedStep, @"Enhanced SpeedStep", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_ThermalMonitor2, @"Thermal Monitor 2", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_SSSE3, @"Supplemental SSE3 instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_ContextID, @"Context ID", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_FMA3, @"Fused Multiply-Add (FMA3) instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_CMPXCHG16B, @"CMPXCHG16B instruction", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_XTPtr_CanDisableTaskPriorityMsgs, @"Can disable sending task priority messages", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_PerfmonAndDebug, @"Performance monitor and debug capability", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_ProcessContextIDs, @"Process context IDs", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_DirectCacheForDMAWrites, @"Direct cache access for DMA writes", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_SSE4_1, @"SSE4.1 instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_SSE4_2, @"SSE4.2 instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_x2APIC, @"x2APIC support", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_MOVBE, @"MOVBE instruction support", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_POPCNT, @"POPCNT instruction support", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_APIC_TSCDeadline, @"APIC supports one-shot operation using a TSC deadline value", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_AES, @"AES instruction set", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_XSAVE, @"XSAVE, XRESTOR, XSETBV and XGETBV instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_XSAVE_EnabledByOS, @"XSAVE instruction enabled by the OS", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_AdvancedVector, @"Advanced Vector Extensions (AVX)", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_HalfPrecisionFloatingPoint, @"CVT16 instructions (16-bit floating point support)", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_OnChipRandomNumberGen, @"RDRAND on-chip random number generato", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.RunState_Hypervisor, @"Running on a hypervisor", message);

			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_FPU, @"Onboard x87 FPU", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_VirtualMode, @"Virtual mode extensions (VIF)", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_Debugging, @"Debugging extensions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_PageSize, @"Page size extensions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_TimeStampCounter, @"Timestamp counter", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_ModelSpecificRegisters, @"Model-specific registers", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_PhysicalAddressExtension, @"Physical address extension", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_MachineCheckException, @"Machine check exception", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_CMPXCHG8, @"CMPXCHG8 instruction", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_APIC, @"Onboard APIC", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_SYSENTER_SYSEXIT, @"SYSENTER and SYSEXIT instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_MemoryTypeRangeRegisters, @"Memory type range registers", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_PageGlobalEnableBit, @"Page Global Enable bit", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_MachineCheckArchitecture, @"Machine check architecture", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_FCMOV, @"FCMOV instruction", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_PageAttributeTable, @"Page attribute table", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_36bitHugePages, @"36-bit huge pages", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_ProcessorSerialNumber, @"Processor serial number", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_CLFLUSH, @"CLFLUSH instruction for SSE2", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_DebugStore, @"Debug store", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_ACPI_ThermalControl, @"Onboard ACPI thermal control", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_MMX, @"MMX instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Instruction_FXSAVE, @"FXSAVE and FXRESTOR instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_SSE, @"SSE instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Extension_SSE2, @"SSE2 instructions", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_SelfSnoopCache, @"Self-snooping cache", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_Hyperthreading, @"Hyperthreading enabled", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_ThermalMonitor, @"Thermal monitor", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.RunState_IA64_Emulating_x86, @"Running on IA64 emulating x86", message);
			AddWinCpuFeatures(features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature.Feature_PendingBreakEnableWakeupSupport, @"Wake-up support via Pending Break Enable pin", message);
		}


		/// <summary>
		/// EnumName stores the enum member name produced by ToString, and DisplayName stores the
		/// readable label passed in.
		/// </summary>
		private void AddWinCpuFeatures(Database.Models.Win.WinCpuFeature.Enums.CpuFeature features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature cpuFeature, string displayName, Message message)
		{
			var winCpuFeature = new WinCpuFeatureCache() { DisplayName = displayName, EnumName = cpuFeature.ToString(), IsEnabled = IsCpuFeature(features, cpuFeature) };
			Enqueue(winCpuFeature, message);
		}

		/// <summary>
		/// Returns true only when every bit of isFlag is set in features, not merely some of them.
		/// </summary>
		private bool IsCpuFeature(Database.Models.Win.WinCpuFeature.Enums.CpuFeature features, Database.Models.Win.WinCpuFeature.Enums.CpuFeature isFlag)
		{
			return (features & isFlag) == isFlag;
		}

		/// <summary>
		/// Applies the same all-bits test as IsCpuFeature, here to the native threading flags.
		/// </summary>
		private bool IsCpuInfoFlag(CpuInfoFlags cpuInfoFlags, CpuInfoFlags isFlag)
		{
			return (cpuInfoFlags & isFlag) == isFlag;
		}

		/// <summary>
		/// Each argument is shifted in as the next lower 16 bits, so the first argument ends up
		/// most significant. Casting through UInt16 stops sign extension of negative words.
		/// Example: arguments 0x0001, 0, 0, 0x0002 give 0x0001000000000002. More than four
		/// arguments would push the earliest words out of the 64-bit value.
		/// </summary>
		private static Database.Models.Win.WinCpuFeature.Enums.CpuFeature TranslateCpuFeatures(params Int16[] values)
		{
			ulong value = 0;
			foreach (var v in values)
			{
				value = value << 16;
				value |= (UInt16)v;
			}
			return (Database.Models.Win.WinCpuFeature.Enums.CpuFeature)value;
		}

		/// <summary>
		/// Holds the threading flags returned by the native call, which are marshaled as an
		/// unsigned 32-bit value.
		/// </summary>
		[Flags]
		internal enum CpuInfoFlags
		{
			Single = 0x00000000,
			HyperthreadingCapable = 1 << 0,
			HyperthreadingEnabled = 1 << 1,
			MulticoreCapable = 1 << 2,
			MulticoreEnabled = 1 << 3,
			MultiProcessorEnabled = 1 << 4
		}

		/// <summary>
		/// Lets the caller choose a 32-bit or 64-bit native library at run time behind one
		/// signature. GetCpuInfoCpuId treats Get's result as a count of 16-bit words.
		/// </summary>
		internal abstract class CpuInfo
		{
			public abstract int Get(Int16[] info, int count, out CpuInfoFlags flags);
		}

		internal class CpuInfo32 : CpuInfo
		{
			/// <summary>
			/// Entry point in the 32-bit library, called with the stdcall convention. The flags
			/// come back through a four-byte unsigned out parameter.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("StLibC4.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
			private static extern int GetCpuInfo(Int16[] info, int count, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] out CpuInfoFlags flags);

			public override int Get(Int16[] info, int count, out CpuInfoFlags flags)
			{
				return GetCpuInfo(info, count, out flags);
			}
		}

		internal class CpuInfo64 : CpuInfo
		{
			/// <summary>
			/// Same signature as the 32-bit import; only the library name differs.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("StLibCx64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
			private static extern int GetCpuInfo(Int16[] info, int count, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] out CpuInfoFlags flags);

			public override int Get(Int16[] info, int count, out CpuInfoFlags flags)
			{
				return GetCpuInfo(info, count, out flags);
			}
		}

		/// <summary>
		/// Pairs a processor group number with a 64-bit mask of logical processors within that
		/// group.
		/// </summary>
		public class GroupAffinity
		{
			public int Group;
			public UInt64 Bitmask;
			public GroupAffinity(int g, UInt64 m) { Group = g; Bitmask = m; }

			public override string ToString()
			{
				// Prints the group, then the mask as 16 lowercase hex digits: group 1 with mask
				// 0xF gives "1:000000000000000f".
				return string.Format("{0}:{1,16:x16}", Group, Bitmask);
			}
			/// <summary>
			/// True when that's mask is a non-empty subset of this mask in the same group. For
			/// example, 0b1111 contains 0b0101 but not 0b10000, and no affinity contains an empty
			/// mask.
			/// </summary>
			public bool Contains(GroupAffinity that)
			{
				if (Group != that.Group)
					return false;
				if (that.Bitmask == 0)
					return false;
				return ((Bitmask & that.Bitmask) == that.Bitmask);
			}
		}

		public class LogicalCpu : IComparable<LogicalCpu>
		{
			internal LogicalCpu(int pid, int cid, int tid, int group, int affin_bit)
			{
				PackageId = pid;
				CoreId = cid;
				ThreadId = tid;
			}
			public int PackageId { get; private set; }
			public int CoreId { get; private set; }
			public int ThreadId { get; private set; }
			public GroupAffinity Affinity { get; private set; }
			public CpuCore Core { get; private set; }
			public CpuPackage Package { get; private set; }

			public override string ToString()
			{
				return PackageId.ToString() + ":" + CoreId.ToString() + ":" + ThreadId.ToString();
			}

			/// <summary>
			/// Orders by package, then core, then thread, so sorting places the threads of one core
			/// next to each other.
			/// </summary>
			public int CompareTo(LogicalCpu that)
			{
				if (PackageId < that.PackageId) return -1;
				if (PackageId > that.PackageId) return 1;
				if (CoreId < that.CoreId) return -1;
				if (CoreId > that.CoreId) return 1;
				if (ThreadId < that.ThreadId) return -1;
				if (ThreadId > that.ThreadId) return 1;
				return 0;
			}
		}

		/// <summary>
		/// Describes a core by its group affinity; CountThreads derives the thread count from that
		/// mask rather than from Threads.
		/// </summary>
		public class CpuCore
		{
			internal CpuCore(int group, UInt64 affinity)
			{
				Affinity = new GroupAffinity(group, affinity);
			}

			public GroupAffinity Affinity { get; private set; }
			public System.Collections.Generic.ICollection<LogicalCpu> Threads { get; private set; }
			public CpuPackage Package { get; private set; }

			public override string ToString()
			{
				// Unlike GroupAffinity.ToString, this prints the mask in uppercase hex with no
				// padding width.
				return string.Format("{0}:{1:X16}", Affinity.Group, Affinity.Bitmask);
			}

			public int CountThreads()
			{
				return CountSetBits(Affinity.Bitmask);
			}

			/// <summary>
			/// Shifts the mask right one bit at a time, adding each low bit, so 0b1011 gives 3. The
			/// loop ends once no set bits remain, so it runs at most 64 times.
			/// </summary>
			static int CountSetBits(UInt64 x)
			{
				var r = 0;
				for (; x != 0; x >>= 1)
					r += (int)(x & 1);
				return r;
			}
		}

		/// <summary>
		/// Describes a package by one affinity mask per processor group, ordered by Id.
		/// </summary>
		public class CpuPackage : IComparable<CpuPackage>
		{
			internal CpuPackage(int id, System.Collections.Generic.ICollection<GroupAffinity> affinities)
			{
				// Copies the given collection, so later changes to the caller's collection do not
				// affect this package.
				Affinities = new List<GroupAffinity>(affinities);
			}
			internal CpuPackage(int id, int group, ulong affinity_mask)
			{
				Affinities = new List<GroupAffinity>();
				Affinities.Add(new GroupAffinity(group, affinity_mask));
			}

			public int Id { get; private set; }
			public List<GroupAffinity> Affinities { get; private set; }

			/// <summary>
			/// Joins each affinity's text with ", ", and gives an empty string when there are no
			/// affinities.
			/// </summary>
			public override string ToString()
			{
				string s = "";
				bool loop = false;
				foreach (var a in Affinities)
				{
					if (loop) s += ", ";
					loop = true;
					s += a.ToString();
				}

				return s;
			}

			/// <summary>
			/// Sorts the passed list in place, so the caller's list order changes as a side effect.
			/// </summary>
			private static List<CpuPackage> Merge(List<CpuPackage> cpus)
			{
				cpus.Sort();
				var r = new List<CpuPackage>();
				for (int i = 0; i < cpus.Count;)
				{
					var first = cpus[i];
					int j;
					for (j = i + 1; j < cpus.Count; j++)
					{
						var later = cpus[j];
						if (first.Id == later.Id)
							first.Merge(later);
					}
					r.Add(first);
					i = j;
				}
				return r;
			}
			/// <summary>
			/// Folds another package's masks into this one. A mask for a group already present is
			/// OR-ed into the existing entry; otherwise a new GroupAffinity copy is added, so
			/// that's objects are never shared. Example: own 0:0x3 merged with 0:0xC and 1:0x1
			/// gives 0:0xF and 1:0x1.
			/// </summary>
			private void Merge(CpuPackage that)
			{
				foreach (var other in that.Affinities)
				{
					GroupAffinity match = null;
					foreach (var own in Affinities)
					{
						if (own.Group == other.Group)
						{
							match = own;
							break;
						}
					}
					if (match != null)
						match.Bitmask |= other.Bitmask;
					else
						Affinities.Add(new GroupAffinity(other.Group, other.Bitmask));
				}
			}

			/// <summary>
			/// Orders by Id first, then by how many group affinities the package holds, with fewer
			/// groups sorting first.
			/// </summary>
			public int CompareTo(CpuPackage that)
			{
				if (Id < that.Id) return -1;
				if (Id > that.Id) return 1;
				return Affinities.Count - that.Affinities.Count;
			}
		}

	}
}
