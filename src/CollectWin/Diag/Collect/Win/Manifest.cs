/*
 * Loads the list of file names shipped in a manifest DLL. The DLL in the given directory is first
 * checked by DllVerify, then loaded. Its embedded text resource is split into lines, and the
 * non-empty ones form Files.
 */
using Diag.Lib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace Diag.Collect.Win
{
  internal class Manifest
  {
    const string ManifestDll = "TorvaTorManifest.dll";
    public List<string> Files { get; set; } = new List<string>();

    public bool IsValid { get; set; }

    public static Manifest Create(string dir)
    {
      string manifestDllPath = Path.Combine(dir, ManifestDll);
      // Any result other than Valid throws before LoadFrom, so the DLL is loaded only after
      // verification passes.
      if (DllVerify.VerifyFile(manifestDllPath) != DllVerify.VerifyResult.Valid)
      {
        throw new DllVerifyException { DllName = Path.GetFileName(manifestDllPath) };
      }

      Assembly ass = Assembly.LoadFrom(manifestDllPath);
      using (var strm = ass.GetManifestResourceStream("Diag.Collect.Win.TorvaTorFiles.txt"))
      {
        if (strm == null)
        {
          throw new Exception("Unable to access file TorvaTorFiles.txt from TorvaTorManifest.dll");
        }

        using (var strmReader = new StreamReader(strm))
        {
          // Lines holding only spaces are not empty, so they pass both this split and the
          // IsNullOrEmpty check below and end up in Files.
          string[] manifestLines = strmReader.ReadToEnd().SplitOnNewLine(StringSplitOptions.RemoveEmptyEntries);
          var mf = new Manifest();
          for (int i = 0; i < manifestLines.Length; i++)
          {
            if (!string.IsNullOrEmpty(manifestLines[i]))
            {
              mf.Files.Add(manifestLines[i]);
            }
          }
          return mf;
        }
      }
    }

    private string FilesToString()
    {
      var sb = new StringBuilder();
      foreach (string file in this.Files)
      {
        sb.AppendLine(file);
      }

      return sb.ToString();
    }
  }
}
