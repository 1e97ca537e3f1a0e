/*
 * Serializes SdDoc documents to JSON archive entries after loading their data, and keeps
 * thread-safe counters for progress display. SerializeAndArchive writes the entry to the user's
 * archive, while Serialize only returns it. Total tracks a command total and a completed count.
 */
using DynamicData;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Portable.Xaml.Markup;
using System.IO;
using System.Threading;
using Diag.Archive;
using System.Text;
using static Diag.SdOs.PlatformId;

namespace Diag.Script
{
  public static class ScriptLib
  {
    public static void SerializeAndArchive(this SdDoc sdDoc, ISdFile sdFile, string archivePath, Display display)
    {
      // Unlike Serialize, this also writes the item to the user's Sdz3 archive.
      sdDoc.DoBeforeSerialize((UserData)sdFile, display);
      // The JSON is encoded as UTF-8 bytes for the archive stream.
      var text = Json.ToJsonString(sdDoc);
      var stream = new MemoryStream(Encoding.UTF8.GetBytes(text));
      var item = new ArchiveText(archivePath, stream);
      ((UserData)sdFile).Sdz3File.Write(item);
    }
    public static ArchiveText Serialize(SdDoc sdDoc, UserData userData, string archivePath, Display display)
    {
      sdDoc.DoBeforeSerialize(userData, display);
      var text = Json.ToJsonString(sdDoc);
      var stream = new MemoryStream(Encoding.UTF8.GetBytes(text));
      return new ArchiveText(archivePath, stream);
    }

    /// <summary>
    /// Resources load first, then data, and BeforeSerialize runs last on the fully loaded document.
    /// </summary>
    private static void DoBeforeSerialize(this SdDoc sdDoc, UserData userData, Display display)
    {
      Document.LoadResource.All(userData.DbConfig, sdDoc);
      Document.Load.All(userData.DbConfig, sdDoc);
      sdDoc.BeforeSerialize(display, userData);
    }
  }

  public class Total : ReactiveUI.ReactiveObject
  {
    private volatile int _total;
    private volatile int _count;
    [ReactiveUI.Fody.Helpers.Reactive]
    public int TotalCmd { get; private set; }
    [ReactiveUI.Fody.Helpers.Reactive]
    public int Count { get; private set; }

    /// <summary>
    /// TotalCmd takes the new sum returned by Interlocked.Add.
    /// </summary>
    public void AddToTotal(int count) { TotalCmd = Interlocked.Add(ref _total, count); }
    public void IncrementCount() { Count = Interlocked.Increment(ref _count); }
    /// <summary>
    /// Only the displayed value changes: with _total 5, SetTotal(10) then AddToTotal(1) shows 6.
    /// </summary>
    public void SetTotal(int total) { TotalCmd = total; }
    /// <summary>
    /// Resets both backing counters and both displayed values.
    /// </summary>
    public void Zero() { _count = 0; Count = 0; _total = 0; TotalCmd = 0; }
  }

}
