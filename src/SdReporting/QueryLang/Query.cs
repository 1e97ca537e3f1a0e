/*
 * Abstract base for filters that test DataRow columns, with a ReactiveUI-observable Title. Each
 * instance gets a unique, increasing Id. Name selects the column, and Type decides how a row's
 * value is compared with a filter item. Subclasses implement matching, filter handling and title
 * text, and use IsEqual, which turns DBNull into null before comparing.
 */
namespace Diag.QueryLang
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    using System.Reactive.Linq;

    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    public abstract class Query : ReactiveObject
    {
        protected const int MaxUiLen = 40;

        /// <summary>
        /// Incremented with Interlocked, so queries built on different threads still get distinct
        /// Ids, starting at 1.
        /// </summary>
        private static int _id = 0;
        public int Id { get; }

        public enum LogicalType
        {
            And, // use "And" when combining this query to a previous query.
            Or, // use "Or" when combining this query to a previous query.
            none // no operator chosen: the query is not combined with a previous one.
        }

        public LogicalType Logical { get; set; }
        public bool IsFirstQuery { get; set; }

        public string Name { get; set; }

        private string _title;

        [Reactive]
        public string Title 
        { 
            get => _title; 
            // Notifies observers only when the new title differs from the current one.
            set => this.RaiseAndSetIfChanged(ref _title, value); 
        }

        public Type Type { get; set; }

        public abstract string CommandTitle { get; }

        public bool IsEditing { get; set; }

        protected Query()
        {
            this.Id = System.Threading.Interlocked.Increment(ref _id);
        }

        protected Query(string name, Type type) : this()
        {
            this.Name = name;
            this.Type = type;
        }

        public abstract bool Matches(DataRow row); 

        protected bool IsEqual(DataRow row, object filterItem)
        {
            // A null filter item never matches, even against a null or DBNull cell.
            if (filterItem is null) return false;

            return AreEqual(GetValue(row), filterItem);
        }

        protected object GetValue(DataRow row)
        {
            var value = row[Name];
            if (value != DBNull.Value) return value;
            return null;
        }

        /// <summary>
        /// Column types in this set are compared as Int64 values.
        /// </summary>
        private static readonly HashSet<Type> IntegralTypes = new HashSet<Type>
        {
            typeof(sbyte),
            typeof(byte),
            typeof(short),
            typeof(ushort),
            typeof(int),
            typeof(uint),
            typeof(long)
        };

        private bool AreEqual(object value, object filterItem)
        {
            var type = this.Type;
            // When no Type is set, the filter item's runtime type chooses the comparison.
            if (type == null) type = filterItem.GetType();

            if (type == typeof(string))
            {
                return AreTextEqual(value, filterItem);
            }

            if (IntegralTypes.Contains(type))
            {
                if (value == null)
                {
                    return false;
                }

                // Values of different integral types can match. Example: a byte column holding 5
                // and an int filter of 5 both become 5L and compare equal.
                return Convert.ToInt64(value) == Convert.ToInt64(filterItem);
            }

            if (type.IsValueType)
            {
                // Boxed Equals needs both the same type and the same value, so a null cell or an
                // int 5 compared against a long 5 gives false.
                return filterItem.Equals(value);
            }

            // Other reference types match when they are the same object or their ToString text is
            // equal, compared ordinally.
            return (ReferenceEquals(value, filterItem)) ||
                (AreTextEqual(value, filterItem));
        }

        private static bool AreTextEqual(object value, object filterItem)
        {
            return string.Equals(
                AsText(value),
                AsText(filterItem),
                StringComparison.Ordinal);
        }

        private static string AsText(object value)
        {
            if (value == null)
            {
                // Null counts as empty text, so a null cell matches a filter whose text is empty.
                return string.Empty;
            }

            return value.ToString() ?? string.Empty;
        }

        public abstract Query Create(string name, Type type);

        public abstract void AddFilter(object filter);
        public abstract void ClearFilter();
        public abstract void UpdateTitle();
    }
}
