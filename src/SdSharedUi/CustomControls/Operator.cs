/*
 * Maps a column's value type to the query operators offered for it and to the operator chosen by
 * default. Both lookups are static dictionaries keyed by exact Type, and an unmapped type yields
 * null from either method.
 */
using System;
using System.Collections.Generic;
using Diag.QueryLang;

namespace Diag.Ui.CustomControls
{
    public class Operator
    {
        /// <summary>
        /// Expression-bodied, so each read builds new query objects; the dictionary below reads
        /// these once at type initialization, which gives int and Int64 separate lists.
        /// </summary>
        private static List<Diag.QueryLang.Query> _StringQueries => new List<Diag.QueryLang.Query>()
        {
            new Is(),
            new IsNot(),
            new IsOneOf()
        };
        private static List<Diag.QueryLang.Query> _IntQueries => new List<Diag.QueryLang.Query>()
        {
            new Is(),
            new IsNot(),
            new IsOneOf()
        };
        private static List<Diag.QueryLang.Query> _BoolQueries => new List<Diag.QueryLang.Query>()
        {
            new Is(),
            new IsNot()
        };

        /// <summary>
        /// All the logical operators per type
        /// </summary>
        private static readonly Dictionary<Type, List<Diag.QueryLang.Query>> _types =
            new Dictionary<Type, List<Diag.QueryLang.Query>>()
            {
                {typeof(bool), _BoolQueries},
                {typeof(int), _IntQueries},
                {typeof(Int64), _IntQueries},
                {typeof(string), _StringQueries},
                {typeof(SdArchiveUi), _StringQueries}
            };

        private static readonly Dictionary<Type, Type> _mapTypeToDefault =
            new Dictionary<Type, Type>()
            {
                {typeof(bool),                       typeof(Is)},
                {typeof(int),        typeof(IsOneOf)},
                {typeof(Int64),      typeof(IsOneOf)},
                {typeof(string),     typeof(IsOneOf)},
                {typeof(SdArchiveUi), typeof(IsOneOf)}
            };

        /// <summary>
        /// Create a list for different types
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<Diag.QueryLang.Query> CreateList(Type type)
        {
            // Returns the list stored in the dictionary rather than a copy, so every call for one
            // type hands out the same instance.
            if (!_types.TryGetValue(type, out var op))
            {
                return null;
            }

            return op;
        }

        public static Type GetDefaultQueryType(Type type)
        {
            // Booleans default to Is, which FilteredColumnVm treats as single-selection; the other
            // mapped types default to IsOneOf.
            if (!_mapTypeToDefault.TryGetValue(type, out var op))
            {
                return null;
            }

            return op;
        }
    }
}
