using System;

namespace System.Collections.Generic
{
    // This is a reasonable implementation of the set interface.
    public class Set<T> : ICollection<T>
    {
        /// <summary>
        /// Only the keys matter; the bool value is never read. Enumeration order is not defined.
        /// </summary>
        private Dictionary<T, bool> _Set = new Dictionary<T, bool>();

        public Set()
        {
        }

        // Use a specialized set initialization constructor so we don't
        // have to write "new ISet<int> { 1, 2 }", which can get massive.
        public Set(IEnumerable<T> initial_elements)
        {
            // Duplicates in initial_elements collapse to a single entry. A null argument throws.
            foreach (T element in initial_elements)
                Add(element);
        }

        // Set members

        public void Add(T element)
        {
            // Assign instead of TryInsert because it's faster in the hashed situation.
            _Set[element] = true;
        }

        /// <summary>
        /// Removes every element; Count becomes 0.
        /// </summary>
        public void Clear()
        {
            _Set.Clear();
        }

        public bool Contains(T element)
        {
            return _Set.ContainsKey(element);
        }

        /// <summary>
        /// Stops at the first element already in the set. An empty items gives false.
        /// </summary>
        public bool ContainsAny(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                if (Contains(item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Throws if the array has too little room from start_index for Count elements.
        /// </summary>
        public void CopyTo(T[] array, int start_index)
        {
            _Set.Keys.CopyTo(array, start_index);
        }

        public List<T> ToList()
        {
            return new List<T>(_Set.Keys);
        }

        public bool Remove(T element)
        {
            return _Set.Remove(element);
        }

        public int Count
        {
            get { return _Set.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _Set.Keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Set.Keys.GetEnumerator();
        }
    }
}
