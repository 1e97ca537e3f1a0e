using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Diag.QueryLang
{
    /// <summary>
    /// Matches rows whose column equals any of the filter values; with no values nothing matches.
    /// </summary>
    public class IsOneOf : Query
    {
        private readonly List<object> _filters = new List<object>();

        public IsOneOf()
        {
        }

        public IsOneOf(string name, Type type) : base(name, type)
        {
        }

        public override string CommandTitle => "Is One Of";

        public override Query Create(string name, Type type) => new IsOneOf(name, type);

        public override bool Matches(DataRow row) => _filters.Any(f => IsEqual(row, f));

        public override void AddFilter(object filter) => _filters.Add(filter);

        public override void ClearFilter() => _filters.Clear();

        public override void UpdateTitle() =>
            Title = QueryTitle.Create(this, string.Join(", ", _filters.Select(f => f?.ToString())));
    }

    /// <summary>
    /// The text of a query in the filter bar: "[And|Or ]Name Command values", the values cut to
    /// 40 characters. The first query has no logical word.
    /// </summary>
    internal static class QueryTitle
    {
        private const int MaxValuesLen = 40;

        internal static string Create(Query query, string values)
        {
            values ??= string.Empty;
            if (values.Length > MaxValuesLen)
                values = values.Substring(0, MaxValuesLen) + "...";
            var logical = query.IsFirstQuery ? string.Empty : query.Logical + " ";
            return $"{logical}{query.Name} {query.CommandTitle} {values}".TrimEnd();
        }
    }
}
