/*
 * Compares values of T by a key that the caller supplies, so sets and LINQ distinct operations
 * treat items with equal keys as equal.
 */
using System;
using System.Collections.Generic;

namespace Diag.Document {
    internal class Equality<T> : IEqualityComparer<T> {
        private readonly Func<T, object> _Key;

        public Equality(Func<T, object> key) {
            _Key = key;
        }

        public bool Equals(T x, T y) {
            // With a null key function, no pair is equal, yet GetHashCode gives every item the
            // same constant.
            return _Key != null && _Key(x).Equals(_Key(y));
        }

        public int GetHashCode(T obj) {
            if(_Key == null)
                return int.MinValue;

            return _Key(obj).GetHashCode();
        }
    }
}
