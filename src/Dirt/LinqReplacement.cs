/*
 * Extension methods on IEnumerable that pass their arguments straight to the same-named Enumerable
 * method and return its result unchanged, so laziness, exceptions and equality rules are exactly
 * those of LINQ. No method keeps state, so they can be called in any order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt
{
	/// <summary>
	/// The LINQ queries the game calls, in scope without System.Linq; each one forwards to
	/// System.Linq.Enumerable.
	/// </summary>
	public static class LinqReplacement
	{
		/// <summary>
		/// Lazy: nothing runs until the result is enumerated, and the predicate runs again on each
		/// new enumeration.
		/// </summary>
		public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return Enumerable.Where(source, predicate);
		}

		public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
		{
			return Enumerable.Select(source, selector);
		}

		/// <summary>
		/// The index counts from zero, so ["x", "y"] with (s, i) =&gt; s + i yields "x0", "y1".
		/// </summary>
		public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, int, TResult> selector)
		{
			return Enumerable.Select(source, selector);
		}

		public static IEnumerable<TResult> SelectMany<T, TResult>(this IEnumerable<T> source, Func<T, IEnumerable<TResult>> selector)
		{
			return Enumerable.SelectMany(source, selector);
		}

		/// <summary>
		/// Each element is cast when reached; an element of another type throws
		/// InvalidCastException, and no conversion is made, so a boxed int read as long throws too.
		/// </summary>
		public static IEnumerable<TResult> Cast<TResult>(this IEnumerable source)
		{
			return Enumerable.Cast<TResult>(source);
		}

		/// <summary>
		/// An empty source gives default(T): null for classes, 0 for int.
		/// </summary>
		public static T FirstOrDefault<T>(this IEnumerable<T> source)
		{
			return Enumerable.FirstOrDefault(source);
		}

		public static T FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return Enumerable.FirstOrDefault(source, predicate);
		}

		/// <summary>
		/// Throws InvalidOperationException on an empty source or when no element matches.
		/// </summary>
		public static T First<T>(this IEnumerable<T> source)
		{
			return Enumerable.First(source);
		}

		public static T First<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return Enumerable.First(source, predicate);
		}

		/// <summary>
		/// Throws on empty input like First, and has to walk the whole sequence unless the source
		/// is a list.
		/// </summary>
		public static T Last<T>(this IEnumerable<T> source)
		{
			return Enumerable.Last(source);
		}

		public static T Last<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return Enumerable.Last(source, predicate);
		}

		public static T LastOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return Enumerable.LastOrDefault(source, predicate);
		}

		public static bool Any<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return Enumerable.Any(source, predicate);
		}

		public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return Enumerable.All(source, predicate);
		}

		public static int Count<T>(this IEnumerable<T> source)
		{
			return Enumerable.Count(source);
		}

		public static int Count<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return Enumerable.Count(source, predicate);
		}

		public static bool Contains<T>(this IEnumerable<T> source, T item)
		{
			return Enumerable.Contains(source, item);
		}

		/// <summary>
		/// Adds in checked arithmetic, so a total past int.MaxValue throws OverflowException; an
		/// empty source gives 0.
		/// </summary>
		public static int Sum(this IEnumerable<int> source)
		{
			return Enumerable.Sum(source);
		}

		public static float Sum(this IEnumerable<float> source)
		{
			return Enumerable.Sum(source);
		}

		public static int Sum<T>(this IEnumerable<T> source, Func<T, int> selector)
		{
			return Enumerable.Sum(source, selector);
		}

		public static long Sum<T>(this IEnumerable<T> source, Func<T, long> selector)
		{
			return Enumerable.Sum(source, selector);
		}

		public static float Sum<T>(this IEnumerable<T> source, Func<T, float> selector)
		{
			return Enumerable.Sum(source, selector);
		}

		public static double Sum<T>(this IEnumerable<T> source, Func<T, double> selector)
		{
			return Enumerable.Sum(source, selector);
		}

		/// <summary>
		/// On an empty source this throws for non-nullable value types and returns null for
		/// reference types.
		/// </summary>
		public static T Max<T>(this IEnumerable<T> source)
		{
			return Enumerable.Max(source);
		}

		public static TResult Max<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
		{
			return Enumerable.Max(source, selector);
		}

		public static T Min<T>(this IEnumerable<T> source)
		{
			return Enumerable.Min(source);
		}

		public static TResult Min<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
		{
			return Enumerable.Min(source, selector);
		}

		public static T[] ToArray<T>(this IEnumerable<T> source)
		{
			return Enumerable.ToArray(source);
		}

		public static List<T> ToList<T>(this IEnumerable<T> source)
		{
			return Enumerable.ToList(source);
		}

		/// <summary>
		/// A repeated key throws ArgumentException and a null key throws ArgumentNullException.
		/// </summary>
		public static Dictionary<TKey, T> ToDictionary<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			return Enumerable.ToDictionary(source, keySelector);
		}

		public static Dictionary<TKey, TValue> ToDictionary<T, TKey, TValue>(this IEnumerable<T> source, Func<T, TKey> keySelector, Func<T, TValue> valueSelector)
		{
			return Enumerable.ToDictionary(source, keySelector, valueSelector);
		}

		/// <summary>
		/// Uses the default equality comparer and keeps the first occurrence in source order.
		/// </summary>
		public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source)
		{
			return Enumerable.Distinct(source);
		}

		/// <summary>
		/// The result is a set, so {1, 1, 2} united with {2, 3} gives 1, 2, 3.
		/// </summary>
		public static IEnumerable<T> Union<T>(this IEnumerable<T> first, IEnumerable<T> second)
		{
			return Enumerable.Union(first, second);
		}

		/// <summary>
		/// Also set-based: {1, 1, 2} except {2} gives a single 1.
		/// </summary>
		public static IEnumerable<T> Except<T>(this IEnumerable<T> first, IEnumerable<T> second)
		{
			return Enumerable.Except(first, second);
		}

		public static IEnumerable<T> Concat<T>(this IEnumerable<T> first, IEnumerable<T> second)
		{
			return Enumerable.Concat(first, second);
		}

		/// <summary>
		/// True only when both have the same length and each pair of elements is equal by the
		/// default comparer.
		/// </summary>
		public static bool SequenceEqual<T>(this IEnumerable<T> first, IEnumerable<T> second)
		{
			return Enumerable.SequenceEqual(first, second);
		}
	}
}
