using System.Runtime.InteropServices;

namespace Diag.Lib;

/// <summary>
/// Best-effort cleanup helpers: failures are logged and handed to reboot-time deletion rather than
/// thrown, so callers never see an exception from a locked file.
/// </summary>
public static class SdFileCleanup
{
  // MoveFileEx flags for scheduling deletion on reboot
  private const int MoveFileExDelayUntilReboot = 0x00000004;

  // Number of retry attempts for file deletion
  private const int DeleteRetryCount = 3;

  // Delay in milliseconds between retry attempts
  private const int DeleteRetryDelayMs = 500;

  [DllImport("kernel32.dll", EntryPoint = "MoveFileEx", CharSet = CharSet.Unicode, SetLastError = true)]
  private static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

  [DllImport("kernel32.dll", EntryPoint = "RemoveDirectory", CharSet = CharSet.Unicode, SetLastError = true)]
  private static extern bool RemoveDirectory(string lpPathName);

  /// <summary>
  /// Recursively deletes all files and subdirectories from a folder.
  /// Optionally retries file deletion to handle file locking issues.
  /// </summary>
  /// <param name="destDir">The directory to delete</param>
  /// <param name="retryFiles">Whether to retry file deletion (useful for locked files)</param>
  public static void DeleteAll(string destDir, bool retryFiles = false)
  {
    if (string.IsNullOrEmpty(destDir) || !Directory.Exists(destDir))
    {
      return;
    }

    // A null, empty or missing path is a no-op, so calling this twice on the same folder is
    // harmless.
    DeleteAllRecursive(destDir, retryFiles);
  }

  /// <summary>
  /// Cleans up a directory and schedules its parent for deletion if empty.
  /// </summary>
  /// <param name="dir">Directory to delete</param>
  /// <param name="parentDir">Parent directory to check and potentially delete</param>
  /// <param name="retryFiles">Whether to retry file deletion</param>
  public static void CleanupDirAndParent(string dir, string parentDir, bool retryFiles = false)
  {
    if (string.IsNullOrEmpty(dir))
    {
      return;
    }

    if (Directory.Exists(dir))
    {
      // The parent check still runs when dir was already gone, so a leftover empty parent is
      // removed too.
      DeleteAllRecursive(dir, retryFiles);
    }

    // Check if parent directory is empty and can be deleted
    if (string.IsNullOrEmpty(parentDir) || !Directory.Exists(parentDir))
    {
      return;
    }

    try
    {
      var entries = Directory.GetFileSystemEntries(parentDir);
      if (entries.Length == 0)
      {
        if (TryDeleteDirectory(parentDir) == false)
        {
          LogFile.Current.Write($"Unable to delete empty parent dir: {parentDir}");
          // A parent that could not be deleted, or still has entries, is queued for reboot
          // deletion. Windows deletes a queued directory at reboot only if it is empty by then.
          ScheduleForRebootDelete(parentDir);
        }
      }
      else
      {
        // Parent still has content, schedule for reboot deletion
        LogFile.Current.Write($"Parent dir not empty after cleanup, scheduling for reboot deletion: {parentDir}");
        ScheduleForRebootDelete(parentDir);
      }
    }
    catch (Exception ex)
    {
      LogFile.Current.Write($"CleanupDirAndParent: Unable to check parent dir: {parentDir}, Error: {ex.Message}");
      // Any failure while listing the parent also falls back to reboot deletion, so this method
      // never throws for the parent.
      ScheduleForRebootDelete(parentDir);
    }
  }

  public static bool IsReparsePoint(string path)
  {
    try
    {
      // Any attribute lookup failure counts as "not a reparse point", so the caller recurses into
      // it normally.
      var attributes = File.GetAttributes(path);
      return (attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint;
    }
    catch (Exception)
    {
      // If we can't get attributes, assume it's not a reparse point
      return false;
    }
  }

  public static bool TryDeleteFile(string file)
  {
    try
    {
      File.Delete(file);
      return true;
    }
    catch (Exception ex)
    {
      LogFile.Current.Write($"Unable to delete file: {file}, Error: {ex.Message}");
      return false;
    }
  }

  /// <summary>
  /// Attempts to delete a file with retry logic for locked files.
  /// Useful when files may be temporarily locked by other processes.
  /// </summary>
  /// <param name="file">Path to the file</param>
  /// <returns>True if deletion succeeded, false otherwise</returns>
  public static bool TryDeleteFileWithRetry(string file)
  {
    // Three attempts with 500 ms pauses, so a locked file blocks the caller for up to about one
    // second before giving up.
    for (int i = 0; i < DeleteRetryCount; i++)
    {
      try
      {
        File.Delete(file);
        return true;
      }
      catch (Exception)
      {
        // No sleep after the final attempt, so the failure returns straight away.
        if (i < DeleteRetryCount - 1)
        {
          // Wait before retrying
          Thread.Sleep(DeleteRetryDelayMs);
        }
      }
    }

    LogFile.Current.Write($"Unable to delete file after {DeleteRetryCount} attempts: {file}");
    return false;
  }

  public static bool TryDeleteDirectory(string dir)
  {
    if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
    {
      // A missing directory counts as success, so callers do not queue a path that no longer
      // exists.
      return true; // Already deleted
    }

    try
    {
      // Non-recursive: this fails unless the directory is already empty, and the caller then falls
      // back to reboot deletion.
      Directory.Delete(dir, false);
      return true;
    }
    catch (Exception)
    {
      return false;
    }
  }

  public static bool TryRemoveReparsePoint(string dir)
  {
    try
    {
      // Use RemoveDirectory for reparse points instead of DeleteDirectory
      if (RemoveDirectory(dir))
      {
        return true;
      }

      var errorCode = Marshal.GetLastWin32Error();
      LogFile.Current.Write($"RemoveDirectory failed for reparse point: {dir}, Win32 error: {errorCode}");
      return false;
    }
    catch (Exception ex)
    {
      LogFile.Current.Write($"Error removing reparse point: {dir}, Error: {ex.Message}");
      return false;
    }
  }

  public static void ScheduleForRebootDelete(string path)
  {
    try
    {
      // A null destination together with the delay-until-reboot flag asks Windows to delete the
      // path at the next restart.
      if (MoveFileEx(path, null, MoveFileExDelayUntilReboot))
      {
        LogFile.Current.Write($"Scheduled for deletion on reboot (MoveFileEx): {path}");
      }
      else
      {
        var errorCode = Marshal.GetLastWin32Error();
        LogFile.Current.Write($"MoveFileEx failed for: {path}, Win32 error: {errorCode}");
      }
    }
    catch (DllNotFoundException ex)
    {
      LogFile.Current.Write($"kernel32.dll not found, cannot schedule reboot deletion for: {path}, Error: {ex.Message}");
    }
    catch (EntryPointNotFoundException ex)
    {
      LogFile.Current.Write($"MoveFileEx entry point not found in kernel32.dll for: {path}, Error: {ex.Message}");
    }
    catch (Exception ex)
    {
      LogFile.Current.Write($"Unexpected error calling MoveFileEx for: {path}, Error: {ex.Message}");
    }
  }

  private static void DeleteAllRecursive(string destDir, bool retryFiles)
  {
    if (string.IsNullOrEmpty(destDir) || !Directory.Exists(destDir))
    {
      return;
    }

    // First, handle directory junction points (reparse points) at this level
    foreach (var dir in Directory.EnumerateDirectories(destDir))
    {
      // Junctions are unlinked and never entered, so cleanup cannot delete content outside destDir
      // through a link.
      if (IsReparsePoint(dir))
      {
        // Directory junction point - remove the reparse point itself
        if (TryRemoveReparsePoint(dir) == false)
        {
          ScheduleForRebootDelete(dir);
        }
      }
      else
      {
        // Normal directory - recurse into it
        DeleteAllRecursive(dir, retryFiles);
      }
    }

    // Then, delete files at this level
    foreach (var file in Directory.EnumerateFiles(destDir, "*.*", SearchOption.TopDirectoryOnly))
    {
      // Files are removed after subdirectories; the directory itself is attempted last, once it
      // may be empty.
      bool deleted = retryFiles
        ? TryDeleteFileWithRetry(file)
        : TryDeleteFile(file);

      if (deleted == false)
      {
        ScheduleForRebootDelete(file);
      }
    }

    // Finally, try to delete this directory
    if (TryDeleteDirectory(destDir) == false)
    {
      ScheduleForRebootDelete(destDir);
    }
  }
}
