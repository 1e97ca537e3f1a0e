/*
 * Builds a flat, lazily yielded list of CcPathDto nodes for each whitelisted path. It first yields
 * one node per ancestor directory, walking upward. It then yields the path itself and each
 * descendant found through CcSettings, each carrying its values sorted by name. Parent ids link
 * every node to its parent, so a caller can rebuild the tree.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib
{
  public static class AllCcPaths
  {
    public static IEnumerable<CcPathDto> GetAllCcPaths()
    {
      foreach (var path in WhiteList.Settings)
      {
        foreach (var ccPath in CreateMinPath(path))
          yield return ccPath;

        // The whitelisted path's parent id is built from its parent directory, e.g. "A\B\C" gets
        // the id of "A\B".
        var initialId = CcPathDto.CreateId(path.IsNullOrEmpty() ? "" : Path.GetDirectoryName(path));

        foreach (var fullPath in CreateFullPath(initialId, path, 0))
          yield return fullPath;
      }
    }

    /// <summary>
    /// Yields the parent directory and then recurses upward, so "A\B\C" yields "A\B" and then "A";
    /// a path with no parent yields nothing.
    /// </summary>
    private static IEnumerable<CcPathDto> CreateMinPath(string path)
    {
      var parent = path.IsNullOrEmpty() ? "" : Path.GetDirectoryName(path);

      if (parent.IsNullOrEmpty())
        yield break;

      if (path.IsNullOrEmpty())
        yield break;

      var name = Path.GetFileName(parent);
      var pathDto = new CcPathDto(CcPathDto.CreateId(Path.GetDirectoryName(parent)), parent, name, 0);
      yield return pathDto;

      foreach (var parentPath in CreateMinPath(parent))
        yield return parentPath;
    }

    private static IEnumerable<CcPathDto> CreateFullPath(string parentId, string path, int orderedIndex)
    {
      var name = path.IsNullOrEmpty() ? "" : Path.GetFileName(path);
      var pathDto = new CcPathDto(parentId, path, name, orderedIndex);

      using (var ccValues = new Cc.CcValues(path))
      {
        if (ccValues.TryGet())
        {
          var ordered = 0;
          // Values are sorted by name and numbered from 0 in that order.
          foreach (var value in ccValues.Values.OrderBy(p => p.Name))
          {
            pathDto.Values.Add(new CcValueDto(value, ordered++));
          }
        }
      }

      // The node is yielded before its children, so a parent always precedes its descendants in
      // the output.
      yield return pathDto;

      using (var names = new Cc.CcSettings(path))
      {
        if (names.TryGet() == false)
          yield break;

        var nameOrdered = 0;
        foreach (var value in names.Names.OrderBy(p => p))
        {
          // Recursion is depth first: children are visited in name order, numbered by that order,
          // and given this node's Id as their parent id.
          foreach (var childPath in CreateFullPath(pathDto.Id, Path.Combine(path, value), nameOrdered++))
            yield return childPath;
        }
      }
    }
  }
}
