/*
 * Adds small LINQ-style helpers for sequences and types. Union concatenates sequences lazily
 * through EnumerableUnion, re-reading the sources on every enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Collections.Generic
{
    public static partial class ExtensionMethods
    {
        // Deferred execution lets us treat multiple enumerables as a single enumerable 
        // without requiring a specialized collection.

        public static IEnumerable<T> Union<T>(this IEnumerable<T> first_segment, params IEnumerable<T>[] other_segments)
        {
            // Unlike LINQ's set union, duplicates and order are kept, e.g. {1,2} and {2,3} give
            // 1,2,2,3.
            return new EnumerableUnion<T>(first_segment, other_segments);
        }

        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (T element in enumerable)
                action(element);
        }

        /// <summary>
        /// An empty sequence gives true, and the first failing element stops the loop.
        /// </summary>
        public static bool TrueForAll<T>(this IEnumerable<T> enumerable, Predicate<T> condition)
        {
            foreach (T element in enumerable)
                if (!condition(element))
                    return false;
            return true;
        }

        /// <summary>
        /// An empty sequence gives false, and the first match stops the loop.
        /// </summary>
        public static bool TrueForAny<T>(this IEnumerable<T> enumerable, Predicate<T> condition)
        {
            foreach (T element in enumerable)
                if (condition(element))
                    return true;
            return false;
        }

        public static bool IsIEnumerableOfT(this Type type)
        {
            // The type itself is checked along with its interfaces, so typeof(IEnumerable<int>)
            // matches, as do List<int> and string through IEnumerable<char>.
            return type.GetInterfaces().Append(type).Any(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        }

        private class EnumerableUnion<T> : IEnumerable<T>
        {
            private IEnumerable<T> _FirstSegment;
            private IEnumerable<T>[] _Segments;
            public EnumerableUnion(IEnumerable<T> first_segment, params IEnumerable<T>[] segments)
            {
                _FirstSegment = first_segment;
                // A null params array is treated as no further segments.
                _Segments = segments ?? new IEnumerable<T>[0];
            }

            /// <summary>
            /// A null first segment or null later segment is skipped instead of throwing.
            /// </summary>
            public IEnumerator<T> GetEnumerator()
            {
                // yield return will create an IEnumerator instance for us.
                if (_FirstSegment != null)
                    foreach (T element in _FirstSegment)
                        yield return element;

                foreach (IEnumerable<T> segment in _Segments)
                    if (segment != null)
                        foreach (T element in segment)
                            yield return element;
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
