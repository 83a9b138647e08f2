using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DorneZa.Utilities
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Every item whose key another item shares, grouped by key in the order the keys first
        /// appear; items with a key of their own are left out.
        /// </summary>
        public static IEnumerable<T> Duplicates<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return source.GroupBy(keySelector).Where(g => g.Count() > 1).SelectMany(g => g);
        }

        /// <summary>
        /// The sum of the selected values; 0 for a null or empty sequence.
        /// </summary>
        public static double SumOrDefault<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            return source == null ? 0 : source.Sum(selector);
        }

        /// <summary>
        /// Removes the items one by one from the end, so each removal is announced on its own
        /// (Clear announces a reset).
        /// </summary>
        public static void RemoveAll<T>(this ObservableCollection<T> collection)
        {
            while (collection.Count > 0)
            {
                collection.RemoveAt(collection.Count - 1);
            }
        }
    }
}
