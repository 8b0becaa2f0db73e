using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorlezo.Util.Extensions
{

    public static class IEnumerableExtensions
    {

        static Random random = new Random();

        /// <summary>
        /// Picks an item with probability proportional to its weight. An empty sequence returns
        /// default(T).
        /// </summary>
        public static T RandomByWeight<T>(this IEnumerable<T> sequence, Func<T, float> weightSelector)
        {
			var weighted = sequence.Select(weightedItem => new { Value = weightedItem, Weight = weightSelector(weightedItem) });
            // The sequence is lazy, so the sum and the loop below each enumerate it and call
            // weightSelector twice per item. For weights 1 and 3 the roll falls in [0, 4); a roll
            // of 2.5 passes the first running total (1) and stops at the second (4).
            double itemWeightIndex = random.NextDouble() * weighted.Sum(v => v.Weight);
            float currentWeightIndex = 0;
			foreach (var weightedItem in weighted)
            {
                currentWeightIndex += weightedItem.Weight;
                if (currentWeightIndex >= itemWeightIndex)
                    return weightedItem.Value;
            }

            // Reached for an empty sequence, or when no running total reaches the roll.
            return default(T);
        }

        /// <summary>
        /// Returns default(T) for an empty sequence instead of throwing.
        /// </summary>
        public static T Random<T>(this IEnumerable<T> sequence)
        {
            // Arrays are used as they are; any other sequence is copied once so it can be counted
            // and indexed.
            var array = sequence as T[] ?? sequence.ToArray();
            if (!array.Any())
                return default(T);
            // NextDouble is in [0, 1), so the index stays within 0..Count-1.
            var index = (int)Math.Floor(random.NextDouble()*array.Count());
            return array[index];
        }

        /// <summary>
        /// Returns the first index within an <see cref="IEnumerable{T}"/> that matches a specific criteria, <paramref name="predicate"/>.
        /// </summary>
        /// <typeparam name="T">The type of object that the <paramref name="items"/> are comprised of.</typeparam>
        /// <param name="items">An <see cref="IEnumerable{T}"/> that contains the items to check <paramref name="predicate"/>.</param>
        /// <param name="predicate">A function that defines the criteria that needs to be matched for the <paramref name="items"/> to satisfy.</param>
        /// <returns>The index of the first item in <paramref name="items"/> that satisfies <paramref name="predicate"/> or -1 if none of the <paramref name="items"/> satisfy <paramref name="predicate"/>.</returns>
        public static int FindIndex<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            #region Code Contract Assertions

            if (items == null)
                throw new ArgumentNullException("items");

            if (predicate == null)
                throw new ArgumentNullException("predicate");

            #endregion Code Contract Assertions

            // Keep track of which index we are on in the enumeraion
            int index = 0;

            // Enumerate all of the items that were passed in
            foreach (T item in items)
            {
                // If the item satifies the predicate
                if (predicate(item))
                    // We are done, so return the index
                    return index;

                // Increment the index for each item enumerated
                ++index;
            }

            // No items satified the predicate, so return -1
            return -1;
        }

        /// <summary>
        /// Runs the action eagerly on every item, in enumeration order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            Assert.NotNull(source, "Source");
            Assert.NotNull(action, "Action");
            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// A new enumerable with the element appended after the last element
        /// </summary>
        /// <typeparam name="T">The input/output element type</typeparam>
        /// <param name="target">The target to append to</param>
        /// <param name="item">The object to append</param>
        /// <returns>The new enumerable</returns>
        public static IEnumerable<T> Zip<T>(this IEnumerable<T> target, T item)
        {
            foreach (var i in target)
            {
                yield return i;
            }
            yield return item;
        }

        /// <summary>
        /// Map a'la java/js to get the minBy - but the Linq-line way
        /// </summary>
        /// <param name="source">the source enumerable</param>
        /// <param name="selector">the selector to get the actual value from the current iteration</param>
        /// <param name="comparer">custom comparer</param>
        public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector,
            IComparer<TKey> comparer = null)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (selector == null) throw new ArgumentNullException("selector");
            comparer = comparer ?? Comparer<TKey>.Default;

            using (var iterator = source.GetEnumerator())
            {
                // An empty source returns default(TSource) rather than throwing.
                if (!iterator.MoveNext())
                    return default(TSource);

                var min = iterator.Current;
                var minKey = selector(min);

                while (iterator.MoveNext())
                {
                    var candidate = iterator.Current;
                    var candidateProjected = selector(candidate);
                    // Strict less-than keeps the earliest item when keys tie.
                    if (comparer.Compare(candidateProjected, minKey) < 0)
                    {
                        min = candidate;
                        minKey = candidateProjected;
                    }
                }
                return min;
            }
        }
    }
}
