/*
 * Loads assemblies by path after normalizing the path. When a subclass has set Current, that
 * instance's Verify checks the path first. Bare file names resolve against the directory holding
 * this library, which is computed once and cached.
 */
using System.Reflection;

namespace Diag.Lib;

public abstract class VerifiedAssembly
{
  private static string _executionDir;

  private static readonly object _lock = new object();
  private static bool _isExecutionDirValid;

  public static Assembly LoadFileInExeDir(string filename)
  {
    return LoadFile(Path.Combine(ExecutionDir, filename));
  }

  public static Assembly LoadFromExeDir(string filename)
  {
    return LoadFrom(Path.Combine(ExecutionDir, filename));
  }

  public static Assembly LoadFile(string path)
  {
    path = NormalizeExtension(path);
    if (Current != null)
    {
      Current.Verify(path);
    }

    return Assembly.LoadFile(path);
  }

  public static Assembly LoadFrom(string path)
  {
    path = NormalizeExtension(path);
    if (Current != null)
    {
      Current.Verify(path);
    }

    return Assembly.LoadFrom(path);
  }

  private static string NormalizeExtension(string path)
  {
    // If no path, assume Execution dir is the path
    try
    {
      // A name with no slash, such as "Plugin", becomes ExecutionDir\Plugin. The path as given is
      // tried first, then with ".dll", then with ".exe". If none exist, or an error occurs, the
      // path is returned as built so far.
      if (path.Contains("/") == false && path.Contains("\\") == false)
      {
        path = Path.Combine(ExecutionDir, path);
      }

      // If file exists as is, return as is
      if (File.Exists(path))
      {
        return path;
      }

      // If file.dll exists or file.exe exists, then return that instead
      var newpath = path + ".dll";
      if (File.Exists(newpath))
      {
        return newpath;
      }

      newpath = path + ".exe";
      if (File.Exists(newpath))
      {
        return newpath;
      }
    }
    catch
    {
    }
    return path;
  }

  protected static VerifiedAssembly Current { get; set; }

  /// <summary>
  /// Does nothing by default. A subclass that overrides it and sets Current runs on every load; an
  /// exception thrown here stops the load before Assembly.LoadFile or LoadFrom.
  /// </summary>
  protected virtual void Verify(string path) { }

  public static string ExecutionDir
  {
    get
    {
      if (_isExecutionDirValid)
      {
        return _executionDir;
      }

      // Double-checked locking: only one thread computes the path, and later reads skip the lock
      // once the flag is set.
      lock (_lock)
      {
        if (_isExecutionDirValid)
        {
          return _executionDir;
        }

        _executionDir = Path.GetDirectoryName(typeof(VerifiedAssembly).Assembly.Location);
        _isExecutionDirValid = true;
      }


      return _executionDir;
    }
  }
}
