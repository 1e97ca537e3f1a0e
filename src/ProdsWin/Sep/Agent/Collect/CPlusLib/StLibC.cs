/*
 * Selects and caches one native library binding. On first access, StLibC.Current creates StLibC5
 * when the platform id is Win64 and StLibC4 otherwise. It then calls IsLoaded so that a missing
 * DLL or export throws inside the try. StLibC4 and StLibC5 expose the same IStLibC members through
 * cdecl P/Invoke, differing only in DLL and export names. The Get members return native pointers,
 * and the Delete wrappers pass non-zero pointers to the matching native Delete export. If creation
 * throws, the exception is logged and null is cached.
 */
using System;
using System.Runtime.InteropServices;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib
{
  public class StLibC
  {
    /// <summary>
    /// Becomes true after the first Create, even one that returned null, so creation is attempted
    /// only once per process.
    /// </summary>
    private static bool isValid;
    // ReSharper disable once InconsistentNaming
    private static IStLibC _current;
    // ReSharper disable once InconsistentNaming
    private static object _lock = new object();

    public static IStLibC Current
    {
      get
      {
        if (isValid)
          return _current;

        // Double-checked lock: the second test stops two threads that both missed the fast path
        // from creating the binding twice.
        lock (_lock)
        {
          if (isValid)
            return _current;

          _current = Create();
          isValid = true;
          return _current;
        }
      }
    }

    private static IStLibC Create()
    {
      try
      {
        // A Win64 platform id selects StLibC5; every other id falls back to StLibC4.
        if (Properties.Current.DatabaseSystem.PlatformId.IsWin64())
        {
          var stLibC5 = new StLibC5();
          // The bool result is ignored; the first P/Invoke call makes the runtime load the DLL
          // now, so a load failure lands in the catch rather than at a later call.
          stLibC5.IsLoaded();
          return stLibC5;
        }

        var stLibC4 = new StLibC4();
        stLibC4.IsLoaded();
        return stLibC4;
      }
      catch (Exception ex)
      {
        LogFile.Current.Write(ex);
        // Null is returned and then cached by Current, so every caller of Current must check for
        // null.
        return null;
      }
    }
  }

  /// <summary>
  /// Binding used when the platform is not Win64; each public member forwards to its 4-suffixed
  /// export in StLibC4.dll.
  /// </summary>
  internal class StLibC4 : IStLibC
  {
    /// <summary>
    /// Strings marshal as UTF-16 pointers, and the value type is passed as a 32-bit integer.
    /// </summary>
    [DllImport("StLibC4.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern IntPtr GetCcValue4([MarshalAs(UnmanagedType.LPWStr)] string path,
      [MarshalAs(UnmanagedType.LPWStr)] string name,
      [MarshalAs(UnmanagedType.I4)] Cc.CcDtoHelper.CcValueType type);

    [DllImport("StLibC4.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern void DeleteCcSettings4(IntPtr intPtr);

    [DllImport("StLibC4.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern IntPtr GetCcSettings4([MarshalAs(UnmanagedType.LPWStr)] string path);

    [DllImport("StLibC4.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern bool IsLoaded4();

    [DllImport("StLibC4.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern void DeleteCcValue4(IntPtr intPtr);

    [DllImport("StLibC4.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern IntPtr GetCcValues4([MarshalAs(UnmanagedType.LPWStr)] string path);

    [DllImport("StLibC4.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern void DeleteCcValues4(IntPtr intPtr);

    /// <summary>
    /// outData is a buffer the caller allocates and describes with maxSize; the returned int is
    /// passed back unchanged by the wrapper.
    /// </summary>
    [DllImport("StLibC4.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern int DecryptSepDatFile4([MarshalAs(UnmanagedType.LPWStr)] string fileName, byte[] outData, int maxSize);

    public StLibC4()
    {
      LogFile.Current.Write("Loading StLibC4");
    }

    public int DecryptSepDatFile(string fileName, byte[] outData, int maxSize)
    {
      return DecryptSepDatFile4(fileName, outData, maxSize);
    }

    public IntPtr GetCcValue(string path, string name, Cc.CcDtoHelper.CcValueType type)
    {
      return GetCcValue4(path, name, type);
    }

    public IntPtr GetCcValues(string path)
    {
      return GetCcValues4(path);
    }

    public IntPtr GetCcSettings(string path)
    {
      return GetCcSettings4(path);
    }

    /// <summary>
    /// Zero pointers are skipped, so the result of a failed Get can be passed here without calling
    /// into native code.
    /// </summary>
    public void DeleteCcSettings(IntPtr intPtr)
    {
      if (intPtr != IntPtr.Zero)
        DeleteCcSettings4(intPtr);
    }

    public void DeleteCcValue(IntPtr intPtr)
    {
      if (intPtr != IntPtr.Zero)
        DeleteCcValue4(intPtr);
    }

    public void DeleteCcValues(IntPtr intPtr)
    {
      if (intPtr != IntPtr.Zero)
        DeleteCcValues4(intPtr);
    }

    public bool IsLoaded()
    {
      return IsLoaded4();
    }
  }

  /// <summary>
  /// Binding used on Win64; it is identical to StLibC4 apart from the DLL name and the 5-suffixed
  /// export names.
  /// </summary>
  internal class StLibC5 : IStLibC
  {
    [DllImport("StLibC5.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern IntPtr GetCcValue5([MarshalAs(UnmanagedType.LPWStr)] string path,
      [MarshalAs(UnmanagedType.LPWStr)] string name,
      [MarshalAs(UnmanagedType.I4)] Cc.CcDtoHelper.CcValueType type);

    [DllImport("StLibC5.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern void DeleteCcSettings5(IntPtr intPtr);

    [DllImport("StLibC5.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern IntPtr GetCcSettings5([MarshalAs(UnmanagedType.LPWStr)] string path);

    [DllImport("StLibC5.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern bool IsLoaded5();

    [DllImport("StLibC5.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern void DeleteCcValue5(IntPtr intPtr);

    [DllImport("StLibC5.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern IntPtr GetCcValues5([MarshalAs(UnmanagedType.LPWStr)] string path);

    [DllImport("StLibC5.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern void DeleteCcValues5(IntPtr intPtr);

    [DllImport("StLibC5.dll", CallingConvention = CallingConvention.Cdecl)]
    // ReSharper disable once InconsistentNaming
    private static extern int DecryptSepDatFile5([MarshalAs(UnmanagedType.LPWStr)] string fileName, byte[] outData, int maxSize);

    public StLibC5()
    {
      LogFile.Current.Write("Loading StLibC5");
    }

    public int DecryptSepDatFile(string fileName, byte[] outData, int maxSize)
    {
      return DecryptSepDatFile5(fileName, outData, maxSize);
    }

    public IntPtr GetCcValue(string path, string name, Cc.CcDtoHelper.CcValueType type)
    {
      return GetCcValue5(path, name, type);
    }

    public IntPtr GetCcValues(string path)
    {
      return GetCcValues5(path);
    }

    public IntPtr GetCcSettings(string path)
    {
      return GetCcSettings5(path);
    }

    public void DeleteCcSettings(IntPtr intPtr)
    {
      if (intPtr != IntPtr.Zero)
        DeleteCcSettings5(intPtr);
    }

    public void DeleteCcValue(IntPtr intPtr)
    {
      if (intPtr != IntPtr.Zero)
        DeleteCcValue5(intPtr);
    }

    public void DeleteCcValues(IntPtr intPtr)
    {
      if (intPtr != IntPtr.Zero)
        DeleteCcValues5(intPtr);
    }

    public bool IsLoaded()
    {
      return IsLoaded5();
    }
  }
}
