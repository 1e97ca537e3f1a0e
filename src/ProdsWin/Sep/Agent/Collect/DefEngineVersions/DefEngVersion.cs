/*
 * Reads definition and engine version numbers and queues them as database cache rows.
 * DefEngVersion holds a name, a SEP id and candidate DefEngFile entries. AddVersion picks the
 * first entry matching the client type, asks it for a version, and enqueues an engine or
 * definition cache row. The subclasses differ only in how they find the folder or version. DefSeq
 * and SepDef read the CurDefs line of definfo.dat under the definition root, SepMap looks up a
 * mapped directory, and WinDriver uses the system drivers folder. Errors are logged to the
 * database, and no row is queued.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Database;
using Diag.Database.Models.Sep;
using static Diag.Database.Models.Sep.SepAgentConfig.Enums;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;
using FileSystemLib = Diag.Collect.Win.Api.FileSystem.Lib;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.DefEngineVersions
{
  internal class DefEngVersion
  {
    public string SepId { get; set; }
    public string Name { get; set; }
    public List<DefEngFile> DefEngFiles { get; set; }

    public DefEngVersion(string name, string sepId, List<DefEngFile> defEngFiles)
    {
      Name = name;
      SepId = sepId;
      DefEngFiles = defEngFiles;
    }

    /// <summary>
    /// Wraps a single file in a one-item list, so AddVersion works the same for both constructors.
    /// </summary>
    public DefEngVersion(string name, string sepId, DefEngFile defEngFiles)
    {
      Name = name;
      SepId = sepId;
      DefEngFiles = new List<DefEngFile> { defEngFiles };
    }

    public void AddVersion(DbWriteCmd dbWrite, ClientType clientType, bool isEngine)
    {
      // Flag test: an entry matches when every bit of clientType is set in its ClientTypes, e.g.
      // ClientTypes 0b011 matches 0b001 but not 0b100. Only the first match is used.
      var defEngFiles = DefEngFiles.Find(p =>
        ( p.ClientTypes & clientType ) == clientType);

      if (defEngFiles == null)
        return;

      try
      {
        // A failed version lookup returns before anything is enqueued.
        if (defEngFiles.IsValidVersion(dbWrite, out var version) == false)
          return;

        if (isEngine)
          dbWrite.Enqueue(new SepAgentEngineCache(Name, version));
        else
          dbWrite.Enqueue(new SepAgentDefCache(Name, version));
      }
      catch (Exception ex)
      {
        ex.LogDatabase(dbWrite, new ObjectName(), LogType.Parse);
      }
    }
  }

  internal class DefSeq : DefEngFile
  {
    public DefSeq(string filename, string path) : base(filename, path)
    {

    }

    public DefSeq(string filename, string path, ClientType clientTypes) : base(filename, path, clientTypes)
    {

    }

    /// <summary>
    /// Resolves the folder named by CurDefs, e.g. the line "CurDefs=ABC" under root R gives R\ABC.
    /// </summary>
    protected override bool IsValidPath(DbWriteCmd dbWrite, out string path)
    {
      try
      {
        if (TryDefinitionRootPath(dbWrite.UserData, out path) == false)
          return false;

        var definfoPath = System.IO.Path.Combine(path, "definfo.dat");
        if (File.Exists(definfoPath) == false)
          return false;

        foreach (var line in File.ReadAllLines(definfoPath))
        {
          // Only the first CurDefs line counts; a line with more or fewer than one '=' fails
          // instead of trying later lines.
          if (line.StartsWith("CurDefs"))
          {
            var split = line.Split('=');

            if (split.Length != 2)
              return false;

            path = System.IO.Path.Combine(path, split[1]);

            return true;
          }
        }

        return false;
      }
      catch (Exception ex)
      {
        ex.LogDatabase(dbWrite, new ObjectName(), LogType.Parse);

        path = string.Empty;
        return false;
      }
    }
  }

  internal class SepDef : DefEngFile
  {
    public bool IsValidIfNoDefinfo { get; set; }

    public SepDef(string filename, string path) : base(filename, path)
    {

    }

    public SepDef(string filename, string path, ClientType clientTypes) : base(filename, path, clientTypes)
    {

    }

    /// <summary>
    /// Overrides the version lookup itself instead of the path, reading the version out of
    /// definfo.dat.
    /// </summary>
    public override bool IsValidVersion(DbWriteCmd dbWrite, out string version)
    {
      try
      {
        version = string.Empty;

        if (TryDefinitionRootPath(dbWrite.UserData, out var defPath) == false)
          return false;

        var definfoPath = System.IO.Path.Combine(defPath, "definfo.dat");

        if (File.Exists(definfoPath) == false)
        {
          // A missing definfo.dat yields version "0" only when IsValidIfNoDefinfo is set.
          if (IsValidIfNoDefinfo == false)
            return false;

          version = "0";
          return true;
        }

        var lines = File.ReadAllLines(definfoPath);
        foreach (var line in lines)
        {
          if (line.StartsWith("CurDefs"))
          {
            var split = line.Split('=');
            
            if (split.Length != 2)
              return false;

            // Drops the first two characters of the value and then all dots, e.g.
            // "CurDefs=xx12.34" gives "1234". A value shorter than two characters throws, which is
            // then logged and fails.
            version = split[1].Substring(2).Replace(".", string.Empty);
            return true;
          }
        }

        return false;
      }
      catch (Exception ex)
      {
        ex.LogDatabase(dbWrite, new ObjectName(), LogType.Parse);

        version = string.Empty;
        return false;
      }
    }
  }

  internal class SepMap : DefEngFile
  {
    public SepMap(string filename, string path) : base(filename, path)
    {

    }

    public SepMap(string filename, string path, ClientType clientTypes) : base(filename, path, clientTypes)
    {

    }

    protected override bool IsValidPath(DbWriteCmd dbWrite, out string path)
    {
      // Looks up this entry's Path in the user data's SdMaps as a directory map and accepts it
      // only if that directory exists, checked with the IsDisableWow64 setting.
      return dbWrite.UserData.SdMaps.TryFindValue(SdMap.CreateId(ProductShortName.SepAgent, SdMap.Enums.MapType.Dir,Path),out path) &&
             FileSystemLib.IsDirectoryExist(path, IsDisableWow64);
    }
  }

  internal class WinDriver : DefEngFile
  {
    /// <summary>
    /// The path argument is empty; this class's IsValidPath always builds its own folder.
    /// </summary>
    public WinDriver(string filename, ClientType clientTypes) : base(filename, string.Empty, clientTypes)
    {

    }

    public WinDriver(string filename, string path) : base(filename, path)
    {

    }

    public WinDriver(string filename, string path, ClientType clientTypes) : base(filename, path, clientTypes)
    {

    }

    protected override bool IsValidPath(DbWriteCmd dbWrite, out string path)
    {
      // Always the drivers folder under the system directory, e.g. C:\Windows\System32\drivers; it
      // is valid only if that folder exists.
      path = System.IO.Path.Combine(Environment.SystemDirectory, "drivers");
      return Directory.Exists(path);
    }
  }
}
