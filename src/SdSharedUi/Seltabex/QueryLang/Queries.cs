using System;
using System.Collections.Generic;
using System.Data;
using Diag.QueryLang;

namespace Seltabex.QueryLang
{
    public static class Queries
    {
        /// <summary>
        /// Joins the queries left to right, each by its own Logical (And/Or) onto the result so far;
        /// the first query's Logical is ignored. No queries match every row.
        /// </summary>
        public static Func<DataRow, bool> CreatePredicate(IEnumerable<Query> queries)
        {
            Func<DataRow, bool> predicate = null;
            foreach (var query in queries)
            {
                var q = query;
                if (predicate == null)
                {
                    predicate = q.Matches;
                    continue;
                }

                var previous = predicate;
                predicate = q.Logical == Query.LogicalType.Or
                    ? row => previous(row) || q.Matches(row)
                    : row => previous(row) && q.Matches(row);
            }

            return predicate ?? (row => true);
        }
    }
}
