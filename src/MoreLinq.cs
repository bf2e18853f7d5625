using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Bravivio;

/// <summary>
/// Each method enumerates the source once, so one-shot sequences work.
/// </summary>
public static class MoreLinq
{
    /// <summary>
    /// Returns the maximum value in a generic sequence according to a specified key selector function and key comparer.
    /// </summary>
	/// <typeparam name="TSource">Type of the elements in source.</typeparam>
 	/// <typeparam name="TKey">Type of key returned by <paramref name="selector"/> and compared by <paramref name="comparer"/>.</typeparam>
	/// <param name="source">Source sequence.</param>
	/// <param name="selector">Selector to use to pick the results to compare</param>
    /// <returns>The maximum value according to the specified key selector and key comparer.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="source"/> is null.</exception>
    public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
    {
        // Comparer<TKey>.Default throws on keys that implement neither IComparable form, unless
        // only one element is present.
        return source.MaxBy(selector, Comparer<TKey>.Default);
    }

    /// <summary>
    /// Returns the maximum value in a generic sequence according to a specified key selector function and key comparer.
    /// </summary>
	/// <typeparam name="TSource">Type of the elements in source.</typeparam>
 	/// <typeparam name="TKey">Type of key returned by <paramref name="selector"/> and compared by <paramref name="comparer"/>.</typeparam>
	/// <param name="source">Source sequence.</param>
	/// <param name="selector">Selector to use to pick the results to compare</param>
	/// <param name="comparer">Comparer to use to compare keys.</param>
    /// <returns>The maximum value according to the specified key selector and key comparer.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="source"/> is null.</exception>
    public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector, IComparer<TKey> comparer)
    {
        if (source == null) throw new ArgumentNullException("source");
        if (selector == null) throw new ArgumentNullException("selector");
        if (comparer == null) throw new ArgumentNullException("comparer");

        // The using block disposes the enumerator even when selector or comparer throws.
        using (IEnumerator<TSource> sourceIterator = source.GetEnumerator ())
        {
            // An empty sequence throws InvalidOperationException instead of returning a default.
            if (!sourceIterator.MoveNext())
            {
                throw new InvalidOperationException("Sequence contains no elements");
            }
            var max = sourceIterator.Current;
            // The selector runs exactly once per element.
            var maxKey = selector(max);
            while (sourceIterator.MoveNext())
            {
                var candidate = sourceIterator.Current;
                var candidateProjected = selector(candidate);
                // Strict > keeps the first of equal keys: keys 3, 5, 5 return the first 5. The
                // default comparer puts null keys lowest.
                if (comparer.Compare(candidateProjected, maxKey) > 0)
                {
                    max = candidate;
                    maxKey = candidateProjected;
                }
            }
            return max;
        }
    }

    /// <summary>
    /// Returns the minimum value in a generic sequence according to a specified key selector function.
    /// </summary>
	/// <typeparam name="TSource">Type of the elements in source.</typeparam>
 	/// <typeparam name="TKey">Type of key returned by <paramref name="selector"/> and compared by <paramref name="comparer"/>.</typeparam>
	/// <param name="source">Source sequence.</param>
	/// <param name="selector">Selector to use to pick the results to compare</param>
    /// <returns>The minimum value according to the specified key selector.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="source"/> is null.</exception>
    public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
    {
        // Same comparer rule as MaxBy; with the default comparer a null key counts as the
        // smallest, so it wins.
        return source.MinBy(selector, Comparer<TKey>.Default);
    }

    /// <summary>
    /// Returns the minimum value in a generic sequence according to a specified key selector function and key comparer.
    /// </summary>
	/// <typeparam name="TSource">Type of the elements in source.</typeparam>
 	/// <typeparam name="TKey">Type of key returned by <paramref name="selector"/> and compared by <paramref name="comparer"/>.</typeparam>
	/// <param name="source">Source sequence.</param>
	/// <param name="selector">Selector to use to pick the results to compare</param>
	/// <param name="comparer">Comparer to use to compare keys.</param>
    /// <returns>The minimum value according to the specified key selector and key comparer.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="source"/> is null.</exception>
    public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector, IComparer<TKey> comparer)
    {
        if (source == null) throw new ArgumentNullException("source");
        if (selector == null) throw new ArgumentNullException("selector");
        if (comparer == null) throw new ArgumentNullException("comparer");
        using (IEnumerator<TSource> sourceIterator = source.GetEnumerator())
        {
            if (!sourceIterator.MoveNext())
            {
                throw new InvalidOperationException("Sequence contains no elements");
            }
            var min = sourceIterator.Current;
            var minKey = selector(min);
            while (sourceIterator.MoveNext())
            {
                var candidate = sourceIterator.Current;
                var candidateProjected = selector(candidate);
                // Strict < keeps the first of equal keys: keys 2, 1, 1 return the first 1.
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
