/*
 * Assigns group names to a file path: when the path contains the Contains text, ignoring case,
 * GroupByDir adds its GroupName, if set, and then every GroupNames entry to the caller's list.
 */
using System;
using System.Collections.Generic;

namespace Diag.Collect.Scripts
{
    // Collect.Script.GroupBy
    public abstract class GroupBy
    {
        public List<string> GroupNames { get; set; } = new List<string>();
        public string GroupName { get; set; }
        public abstract void AddToGroup(List<string> groups, string file);
    }

    // Collect.Script.GroupByDir
    public sealed class GroupByDir : GroupBy
    {
        public string Contains { get; set; }
        public override void AddToGroup(List<string> groups, string file)
        {
            // Compares against the whole path, not just the directory; names already present in
            // groups are not filtered out.
            if (!file.ToLowerInvariant().Contains(Contains.ToLowerInvariant())) return;

            if (!GroupName.IsNullOrEmpty()) groups.Add(GroupName);

            if (GroupNames?.Count > 0) groups.AddRange(GroupNames);
        }
    }
}
