/*
 * Builds a checkable folder tree from the entries of a zip archive for display. LoadTreeItems
 * turns each entry into a file item, sorts the items by unescaped path, and hangs each one under a
 * folder item that GetTreeItem finds or creates. Folders are cached by path, so each directory
 * gets a single node, and paths with no directory go under Root. The file items are also collected
 * flat in AsList, and only Root goes into AsTree once loading finishes. Checking any node pushes
 * its IsChecked value down to all its descendants.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO.Compression;
using System.Linq;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages.Archive.TreeTab
{
  public class ArchiveTreeItem : ReactiveObject
  {
    public string ArchiveName { get; set; }

    public string Name {get; set;}

    [Reactive] public bool IsChecked { get; set; }
    [Reactive] public bool IsSelected  { get; set; }
    [Reactive] public bool IsExpanded { get; set;  }

    public bool IsFolder { get; set; }

    public List<ArchiveTreeItem> Items { get; set; } = new List<ArchiveTreeItem>();

    public ArchiveTreeItem(string name, bool isFolder)
    {
      Name     = name;
      IsFolder = isFolder;

      // Fires once at construction, while Items is still empty, and again after each change; the
      // new value is copied to every descendant.
      this.WhenPropertyChanged(p => p.IsChecked, notifyOnInitialValue: true).Subscribe(p =>
        {
          UpdateIsChecked(Items);
        });
    }

    private void UpdateIsChecked(List<ArchiveTreeItem> items)
    {
      foreach (var item in items)
      {
        item.IsChecked = IsChecked;
        UpdateIsChecked(item.Items);
      }
    }
  }

  public class ArchiveTreeItems
  {
    public ArchiveTreeItem Root = new ArchiveTreeItem("Root", true);

    public SourceList<ArchiveTreeItem> AsTree { get; } = new SourceList<ArchiveTreeItem>();
    public SourceList<ArchiveTreeItem> AsList { get; } = new SourceList<ArchiveTreeItem>();

    public void LoadTreeItems(List<ZipArchiveEntry> zipArchiveEntries)
    {
      // Load the full path items.
      // Loop and find a directory, if not found create new dir and add
      // add item to it.
      try
      {

        // Folder nodes keyed by full directory path, so entries that share a directory reuse one
        // node.
        var treePaths = new Dictionary<string, ArchiveTreeItem>();
        foreach (var item in CreateArchiveTreeItems(zipArchiveEntries).OrderBy(p => p.ArchiveName))
        {
          var path   = ArchiveReader.GetDirectoryName(item.ArchiveName);
          var parent = GetTreeItem(treePaths, path);
          parent.Items.Add(item);

          AsList.Add(item);
        }

        Root.IsExpanded = true;
        AsTree.Add(Root);
      }
      catch (Exception e)
      {
        // Errors are logged and swallowed; Root is then not added to AsTree, while items already
        // added to AsList stay there.
        LogFile.Current.Write(e);
      }
    }

    private List<ArchiveTreeItem> CreateArchiveTreeItems(List<ZipArchiveEntry> zipArchiveEntries)
    {
      var items = new List<ArchiveTreeItem>();
      foreach (var zipArchiveEntry in zipArchiveEntries)
      {
        var fullpath = Diag.Archive.Sdz3File.UnescapePath(zipArchiveEntry.FullName);

        var name = ArchiveReader.GetFileName(fullpath);
        // The package content-types entry is left out of both the tree and the flat list.
        if (name == "[Content_Types].xml")
          continue;

        var item = new ArchiveTreeItem(name, false) { ArchiveName = fullpath };
        items.Add(item);
      }

      return items;
    }

    private ArchiveTreeItem GetTreeItem(Dictionary<string, ArchiveTreeItem> treePaths, string path)
    {
      if (String.IsNullOrEmpty(path)) return Root;

      if (treePaths.TryGetValue(path, out var item))
        return item;

      item = new ArchiveTreeItem(ArchiveReader.GetFileName(path), true);

      treePaths.Add(path, item);

      // Recursion climbs until GetDirectoryName yields null or empty. For example, if "a/b" gives
      // "a" and "a" gives empty, a lookup of "a/b" creates "b", then creates "a" under Root, and
      // links "b" under "a".
      var pathOfParant = ArchiveReader.GetDirectoryName(path);
      GetTreeItem(treePaths, pathOfParant).Items.Add(item);

      return item;

    }
  }
}
