namespace System.Collections.Generic
{
    // These are very simple extension methods. 
    // They're useful when you want to provide set functionality but don't need 
    // Duplicate checking (like HashSet) or specialized access (like Stack and Queue).
    public class DictionaryList<K, V> : Dictionary<K, List<V>>
    {
        /// <summary>
        /// The first value for a key creates that key's list. Later values for the same key are
        /// appended, so duplicates are kept.
        /// </summary>
        public void Add(K key, V value)
        {
            List<V> container;

            if (this.TryGetValue(key, out container))
                this[key].Add(value);

            else
                this[key] = new List<V>() { value };
        }

        /// <summary>
        /// Returns the stored list itself, not a copy. A missing key gives an empty array, never
        /// null.
        /// </summary>
        public IEnumerable<V> GetValues(K key)
        {
            List<V> container;

            if (this.TryGetValue(key, out container))
                return container;

            else
                return new V[0];
        }
    }

    public static partial class ExtensionMethods
    {
        /// <summary>
        /// On a shared key, the value from dict2 overwrites the one in dict1.
        /// </summary>
        public static void Merge<K, V>(this Dictionary<K, V> dict1, Dictionary<K, V> dict2)
        {
            foreach (var pair in dict2)
                dict1[pair.Key] = pair.Value;
        }
    }
}
