// Stand-in for the Realm package: Filter (the Realm query language over a query) and AsRealmCollection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Realms
{
    public interface IRealmCollection<out T> : IReadOnlyList<T> { }

    public static class CollectionExtensions
    {
        /// <summary>Keeps the objects the query string matches; $0, $1 … stand for the arguments.</summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> query, string predicate, params QueryArgument[] arguments)
        {
            var match = RealmQueryParser.Parse(predicate, arguments);
            return query.AsEnumerable().Where(o => match(o)).AsQueryable();
        }

        public static IRealmCollection<T> AsRealmCollection<T>(this IQueryable<T> query) => new RealmCollection<T>(query.ToList());

        private sealed class RealmCollection<T> : IRealmCollection<T>
        {
            private readonly List<T> _items;

            public RealmCollection(List<T> items) => _items = items;

            public T this[int index] => _items[index];

            public int Count => _items.Count;

            public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
