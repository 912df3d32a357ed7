/*
 * Extension helpers over arrays, lists, dictionaries and sequences, mostly thin wrappers over LINQ
 * and the collection classes. One shared Random serves RandomItem, Shuffle and ToRandomQueue.
 * Several helpers copy a sequence into a list when it is not already an IList, so a lazy source is
 * read once there. Within this namespace, source.Any() binds to this class's null-tolerant Any
 * rather than Enumerable.Any.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vellatix.Collections;

namespace Vellatix
{
	/// <summary>
	/// Helpers for arrays, lists, dictionaries and sequences.
	/// </summary>
	public static class ArrayUtils
	{
		/// <summary>
		/// One generator for all the random helpers, created when the class is first used.
		/// </summary>
		private static readonly Random _random = new Random();

		#region Arrays and lists
		public static T[] EmptyArray<T>()
		{
			return Array.Empty<T>();
		}

		public static T[] OrEmpty<T>(this T[] array)
		{
			return array ?? Array.Empty<T>();
		}

		public static T[] CreateCopy<T>(this T[] array)
		{
			return (T[])array.Clone();
		}

		public static int[] Range(int count)
		{
			return Enumerable.Range(0, count).ToArray();
		}

		public static ReadOnlyCollection<T> AsReadOnly<T>(this IEnumerable<T> source)
		{
			// An IList source is wrapped without copying, so later changes to it show through; any
			// other sequence is copied to a new list first.
			return new ReadOnlyCollection<T>(source as IList<T> ?? source.ToList());
		}

		/// <summary>
		/// Replaces the collection's items with the given ones.
		/// </summary>
		public static void SetItems<T>(this ICollection<T> collection, IEnumerable<T> items)
		{
			// Copying the items before Clear lets a collection be refilled from a query over
			// itself, which Clear would otherwise empty while it is being read.
			List<T> copy = items != null ? items.ToList() : new List<T>();
			collection.Clear();
			foreach (T item in copy)
			{
				collection.Add(item);
			}
		}

		/// <summary>
		/// Refills the list with the items and returns it.
		/// </summary>
		public static List<T> UpdateList<T>(this IEnumerable<T> source, List<T> list)
		{
			list.SetItems(source);
			return list;
		}

		public static T RandomItem<T>(this IEnumerable<T> source)
		{
			IList<T> list = source as IList<T> ?? source.ToList();
			// An empty source gives default(T), such as null or 0, instead of throwing.
			return list.Count > 0 ? list[_random.Next(list.Count)] : default(T);
		}

		public static void Shuffle<T>(this IList<T> list)
		{
			// Fisher–Yates: each position from the end swaps with a random index j in 0..i, so
			// items already placed at the end are not touched again.
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = _random.Next(i + 1);
				T item = list[i];
				list[i] = list[j];
				list[j] = item;
			}
		}

		public static Queue<T> ToRandomQueue<T>(this IEnumerable<T> source)
		{
			List<T> list = source.ToList();
			list.Shuffle();
			return new Queue<T>(list);
		}

		/// <summary>
		/// Wraps an index of any sign into 0..Count-1.
		/// </summary>
		public static int NormalizeIndex<T>(this ICollection<T> collection, int index)
		{
			int count = collection.Count;
			// The first % keeps the sign of index, so count is added and % applied again: with
			// count 3, index -1 gives (-1 + 3) % 3 = 2, and index 4 gives (1 + 3) % 3 = 1. An
			// empty collection gives 0.
			return count > 0 ? (index % count + count) % count : 0;
		}

		public static T GetLoopedValue<T>(this IList<T> list, int index)
		{
			// An empty list still throws here, because the normalized index 0 is out of range.
			return list[list.NormalizeIndex(index)];
		}

		/// <summary>
		/// The element at a relative position: 0 is the first, 1 the last; out of range clamps.
		/// </summary>
		public static T GetElement<T>(this IList<T> list, float position)
		{
			// The position is scaled by Count and truncated: with 4 items, 0.5 gives index 2, and
			// 1 gives 4, which clamps to 3; negative positions clamp to 0.
			return list.Count > 0 ? list[Math.Clamp((int)(position * list.Count), 0, list.Count - 1)] : default(T);
		}

		public static T ElementAtOrDefault<T>(this IEnumerable<T> source, int index)
		{
			return Enumerable.ElementAtOrDefault(source, index);
		}

		public static T LastOrDefault<T>(this IEnumerable<T> source)
		{
			return Enumerable.LastOrDefault(source);
		}

		public static bool Any<T>(this IEnumerable<T> source)
		{
			// A null source gives false instead of throwing.
			return source != null && Enumerable.Any(source);
		}

		public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T item)
		{
			return source.Where(i => !EqualityComparer<T>.Default.Equals(i, item));
		}

		public static int FirstIndexOf<T>(this IEnumerable<T> source, T item)
		{
			return source.FirstIndexOf(i => EqualityComparer<T>.Default.Equals(i, item));
		}

		public static int FirstIndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			// The source is read once, and only up to the first match; -1 means no match.
			int index = 0;
			foreach (T item in source)
			{
				if (predicate(item))
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		public static int LastIndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			// Other sequences are copied so they can be walked backwards from the last index.
			IList<T> list = source as IList<T> ?? source.ToList();
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (predicate(list[i]))
				{
					return i;
				}
			}
			return -1;
		}
		#endregion

		#region Iteration and projection
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (T item in source)
			{
				action(item);
			}
		}

		public static TResult[] SelectArray<TResult, TSource>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
		{
			return source.Select(selector).ToArray();
		}

		public static IEnumerable<TResult> SelectNotNull<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
		{
			// For non-nullable value-type results, the null test is always true, so nothing is
			// dropped.
			return source.Select(selector).Where(r => r != null);
		}

		public static IEnumerable<T> SelectOfType<T>(this IEnumerable source)
		{
			return source.OfType<T>();
		}

		public static LinkedList<T> ToLinkedList<T>(this IEnumerable<T> source)
		{
			return new LinkedList<T>(source);
		}

		public static SelectionCollection<T> ToSelectionCollection<T>(this IEnumerable<T> source)
		{
			return new SelectionCollection<T>(source);
		}

		public static SelectionCollection<TResult> ToSelectionCollection<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
		{
			return new SelectionCollection<TResult>(source.Select(selector));
		}

		/// <summary>
		/// Items grouped by key, each group in the source order.
		/// </summary>
		public static Dictionary<TKey, List<T>> ToGroupDictionary<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			Dictionary<TKey, List<T>> groups = new Dictionary<TKey, List<T>>();
			foreach (T item in source)
			{
				groups.GetOrAddValue(keySelector(item), k => new List<T>()).Add(item);
			}
			return groups;
		}

		/// <summary>
		/// Items by key; of items with the same key the first is kept.
		/// </summary>
		public static Dictionary<TKey, T> ToUniqueDictionary<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			Dictionary<TKey, T> items = new Dictionary<TKey, T>();
			foreach (T item in source)
			{
				// TryAdd keeps an existing entry, so the first item with a key wins; a null key
				// still throws.
				items.TryAdd(keySelector(item), item);
			}
			return items;
		}
		#endregion

		#region Sorting and extremes
		public static void Sort<T>(this T[] array, Comparison<T> comparison)
		{
			Array.Sort(array, comparison);
		}

		/// <summary>
		/// Sorts in place by key, keeping the order of equal keys.
		/// </summary>
		public static void Sort<T>(this IList<T> list, Func<T, IComparable> keySelector)
		{
			Sort<T, IComparable>(list, keySelector);
		}

		public static void Sort<T, TKey>(this IList<T> list, Func<T, TKey> keySelector)
		{
			// OrderBy is stable, so equal keys keep their order; sorting into a copy and writing
			// it back lets any IList be sorted in place.
			T[] sorted = list.OrderBy(keySelector).ToArray();
			for (int i = 0; i < sorted.Length; i++)
			{
				list[i] = sorted[i];
			}
		}

		public static T[] ToArraySorted<T>(this IEnumerable<T> source)
		{
			return source.OrderBy(i => i).ToArray();
		}

		public static T[] ToArraySorted<T>(this IEnumerable<T> source, Func<T, IComparable> keySelector)
		{
			return source.OrderBy(keySelector).ToArray();
		}

		public static T[] ToArraySorted<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			return source.OrderBy(keySelector).ToArray();
		}

		public static T MinElement<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			return source.MinBy(keySelector);
		}

		public static T MinElementOrDefault<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			// The emptiness check comes first because MinBy throws on an empty sequence of a value
			// type; a null source also gives default, and a lazy source is read twice.
			return source.Any() ? source.MinBy(keySelector) : default(T);
		}

		public static T MaxElementOrDefault<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			return source.Any() ? source.MaxBy(keySelector) : default(T);
		}
		#endregion

		#region Dictionaries
		public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
		{
			TValue value;
			// A null key returns defaultValue instead of reaching TryGetValue, so GetValue(null,
			// 5) returns 5.
			return key != null && dictionary.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void AddOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
		{
			dictionary[key] = value;
		}

		public static TValue GetOrAddValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> create)
		{
			TValue value;
			if (!dictionary.TryGetValue(key, out value))
			{
				value = create(key);
				dictionary.Add(key, value);
			}
			return value;
		}
		#endregion
	}
}
