/*
 * Declares the building blocks for column filters on a database-backed data grid: an abstract
 * named comparison, a reactive filter item that holds a column and a chosen logical, and an
 * operator that pairs a type with a display title.
 */
using System;
using System.Collections.Generic;
using Diag.Database;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    public abstract class DbFilterComparison
    {
        public abstract string Name { get; }
    }

    public abstract class DbFilterItem: ReactiveObject
    {

        public string ColumnName { get; set; }
        public string ColumnTitle { get; set; }

        public string Logical { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new item's Logicals is never null unless it is reassigned.
        /// </summary>
        public List<string> Logicals { get; set; } = new();
    }

    public class DbFilterOperator
    {
        public enum TypeOf
        {
            IsOneOf
        }
        public TypeOf Type { get; }

        public string Title { get; set; }

        /// <summary>
        /// Built once and shared by all instances; it holds one "Is One Of" operator.
        /// </summary>
        private static readonly List<DbFilterOperator> _stringOperators = new()
        {
            new DbFilterOperator(DbFilterOperator.TypeOf.IsOneOf, "Is One Of"),
        };

        public DbFilterOperator(TypeOf type, string title)
        {
            Type = type;
            Title = title;
        }

        public static List<DbFilterOperator> Create(Type type)
        {
            return null;
        }
    }
}
