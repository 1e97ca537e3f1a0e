/*
 * Provides file and folder helpers: finding the nearest existing ancestor directory, trimming a
 * trailing backslash, creating a folder on demand, copying a folder's top-level files, expanding a
 * simple wildcard path and stripping every extension from a file name.
 */
using System.IO;
using System.Text;

namespace Diag.Lib;

public static class SdFileLib
{
  public static string GetDeepestExistingDirectory(string path)
  {
    // Walks upward: for "C:\a\b\c.txt" where only "C:\a" exists, returns "C:\a". Returns null once
    // GetDirectoryName passes the root.
    while (string.IsNullOrEmpty(path) == false)
    {
      if (Directory.Exists(path))
      {
        return path;
      }

      path = Path.GetDirectoryName(path);
    }

    return null;
  }

  public static string RemoveEndingSlash(this string path)
  {
    if (path.IsNullOrEmpty() || path.EndsWith("\\") == false)
    {
      return path;
    }

    // Removes only one backslash, so "C:\dir\\" becomes "C:\dir\".
    var sb = new StringBuilder(path);
    if (sb.Length > 0 && sb[sb.Length - 1] == '\\')
    {
      sb.Length--;
    }

    return sb.ToString();
  }

  public static bool IsFolderPresent(string folder, out Exception exception)
  {
    exception = null;
    if (Directory.Exists(folder) == false)
    {
      try
      {
        Directory.CreateDirectory(folder);
      }
      catch (Exception ex)
      {
        LogFile.Current.Write(ex);
        exception = ex;
      }

      // The result reflects the disk after the attempt. A creation error is logged and handed back
      // through exception.
      return Directory.Exists(folder);
    }

    return true;
  }

  public static void CopyFolderAll(string sourceFolder, string destFolder)
  {
    if (IsFolderPresent(destFolder, out Exception ex) == false ||
        Directory.Exists(sourceFolder) == false)
    {
      return;
    }

    // Copies only files directly in the source folder and replaces existing ones; a file that
    // fails to copy is skipped silently.
    foreach (var sourceFile in Directory.GetFiles(sourceFolder))
    {
      var filename = Path.GetFileName(sourceFile);
      var destFile = Path.Combine(destFolder, filename);
      try
      {
        File.Copy(sourceFile, destFile, true);
      }
      catch (Exception)
      {
      }
    }
  }

  public static string[] FindFiles(string path)
  {
    // A "\**\" segment switches to a recursive search: "C:\logs\**\*.txt" searches C:\logs and its
    // subfolders for *.txt. A missing folder gives an empty array.
    var searchOption = path.Contains(@"\**\") ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
    var fnPattern = searchOption == SearchOption.TopDirectoryOnly ? path : path.Replace(@"\**\", @"\");
    var directoryName = Directory.GetParent(fnPattern).FullName;
    var searchPattern = Path.GetFileName(fnPattern);
    if (Directory.Exists(directoryName) == false)
    {
      return new string[0];
    }

    return Directory.GetFiles(directoryName, searchPattern, searchOption);
  }

  public static string RemoveAllExtensions(string file)
  {
    if (file.IsNullOrEmpty())
    {
      return file;
    }

    var path = Path.GetDirectoryName(file);
    if (path.IsNullOrEmpty())
    {
      if (Path.HasExtension(file) == false)
      {
        return file;
      }

      return RemoveAllExtensions(Path.GetFileNameWithoutExtension(file));
    }

    if (Path.HasExtension(file) == false)
    {
      return file;
    }

    // Strips one extension per call and recurses, e.g. "dir\a.tar.gz" → "dir\a.tar" → "dir\a".
    return RemoveAllExtensions(Path.Combine(path, Path.GetFileNameWithoutExtension(file)));
  }
}
