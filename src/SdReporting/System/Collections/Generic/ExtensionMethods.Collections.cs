using System;

namespace System.Collections.Generic
{
    public static partial class ExtensionMethods
    {
        // Returns a list of Us.
        // The key function is run on each element in the collection to produce the list,
        // the predicate is if you want to only include some elements.
        public static DictionaryList<T, U> ToDictionary<T, U>(this IEnumerable<U> elements, Converter<U, T> key_fn, Predicate<U> keep_fn = null)
        {
            // Elements rejected by keep_fn, and elements whose key is null, are left out. A null
            // keep_fn keeps everything.
            DictionaryList<T, U> dict = new DictionaryList<T, U>();
            foreach (U element in elements)
            {
                if (keep_fn != null && !keep_fn(element))
                    continue;
                T key = key_fn(element);
                if (key != null)
                    dict.Add(key, element);
            }
            return dict;
        }

        // Sometimes the destination is null.
        // For example, delegates.
        public static void AddRange<T>(this ICollection<T> dest, ICollection<T> source)
        {
            // Passing null for either side does nothing instead of throwing.
            if (dest == null || source == null) return;

            foreach (T element in source)
                dest.Add(element);
        }

        public static List<T> ToList<T>(this ICollection<T> other)
        {
            List<T> ret = new List<T>();
            // This calls List<T>.AddRange, the instance method, not the extension above.
            ret.AddRange(other);
            return ret;
        }
    }
}
