using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroRo.CodeStat.CprAnalysis.Linq {
	/// <summary>
	/// Enumerable extension methods.
	/// </summary>
	public	static		class		ExtensionEnumerable	{
		/// <summary>
		/// Get indexes of a source elements which satisfy a specified condition
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="predicate">The predicate.</param>
		/// <returns></returns>
		public static IEnumerable<int> Which<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) {
			return Which(source, (x, i) => predicate(x));
		}

		#region Which

		/// <summary>
		/// Get indexes of a source elements which satisfy a specified condition
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="source">Source elements.</param>
		/// <param name="predicate">The predicate.</param>
		/// <returns></returns>
		public static IEnumerable<int> Which<TSource>(this IEnumerable<TSource> source, Func<TSource, int, bool> predicate) {
			// index counts every element, not just matches, so the yielded values are positions in
			// source. Evaluation is lazy and restarts on each enumeration.
			int index = 0;
			foreach (var e in source) {
				if (predicate(e, index)) {
					yield return index;
				}
				index++;
			}
		}

		/// <summary>
		/// Return an index of an element which is a max among elements of the specified source.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="source">Source elements.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException">Sequence has no elements.</exception>
		public static int WhichMax<TSource>(this IEnumerable<TSource> source) {
			return WhichMax(source, (x, i) => true);
		}

		/// <summary>
		/// Return an index of an element which is a max among elements of the specified source.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="source">Source elements.</param>
		/// <param name="predicate">Condition for elements.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException">Sequence has no elements.</exception>
		public static int WhichMax<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) {
			return WhichMax(source, (x, i) => predicate(x));
		}

		/// <summary>
		/// Return an index of an element which is a max among elements of the specified source.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="source">Source elements.</param>
		/// <param name="predicate">Condition for elements.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException">Sequence has no elements.</exception>
		public static int WhichMax<TSource>(this IEnumerable<TSource> source, Func<TSource, int, bool> predicate) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			// Comparer.Default throws at Compare if TSource has no ordering.
			Comparer<TSource> comparer = Comparer<TSource>.Default;
			TSource max = default(TSource);
			int index = -1;
			int number = 0;
			foreach (TSource item in source) {
				if (predicate(item, number)) {
					// The first matching element seeds the result even if it is null, so an
					// all-null match still returns an index.
					if (index == -1) {
						max = item;
						index = number;
					}
					// Null items never replace a non-null maximum, but a non-null item replaces a
					// null one. With strict > the first of equal maxima wins, so {2, 5, 5} gives
					// 1.
					if (item != null) {
						if (max == null || comparer.Compare(item, max) > 0) {
							max = item;
							index = number;
						}
					}
				}
				number++;
			}

			// Thrown both for an empty source and when no element satisfies the predicate.
			if (index < 0) {
				throw new InvalidOperationException(Resources.NonLocalizableStrings.ErrorEnumerableEmpty);
			}
			return index;
		}

		/// <summary>
		/// Return an index of an element which is a min among elements of the specified source.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="source">Source elements.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException">Sequence has no elements.</exception>
		public static int WhichMin<TSource>(this IEnumerable<TSource> source) {
			return WhichMin(source, (x, i) => true);
		}

		/// <summary>
		/// Return an index of an element which is a min among elements of the specified source.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="source">Source elements.</param>
		/// <param name="predicate">Condition for elements.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException">Sequence has no elements.</exception>
		public static int WhichMin<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) {
			return WhichMin(source, (x, i) => predicate(x));
		}

		/// <summary>
		/// Return an index of an element which is a min among elements of the specified source.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="source">Source elements.</param>
		/// <param name="predicate">Condition for elements.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException">Sequence has no elements.</exception>
		public static int WhichMin<TSource>(this IEnumerable<TSource> source, Func<TSource, int, bool> predicate) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			Comparer<TSource> comparer = Comparer<TSource>.Default;
			TSource min = default(TSource);
			int index = -1;
			int number = 0;
			foreach (TSource item in source) {
				if (predicate(item, number)) {
					if (index == -1) {
						min = item;
						index = number;
					}
					// The rules match WhichMax: nulls are skipped once a non-null minimum exists,
					// and the first of equal minima wins.
					if (item != null) {
						if (min == null || comparer.Compare(item, min) < 0) {
							min = item;
							index = number;
						}
					}
				}
				number++;
			}

			if (index < 0) {
				throw new InvalidOperationException(Resources.NonLocalizableStrings.ErrorEnumerableEmpty);
			}
			return index;
		}

		/// <summary>
		/// Sorts the indexes into the specified source.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <typeparam name="TKey">The type of the keyelements.</typeparam>
		/// <param name="kind">Indicates if source is sorted ascending or descending.</param>
		/// <param name="keySelector">Function to extract keyelements.</param>
		/// <returns></returns>
		public static IEnumerable<int> WhichOrdered<TSource, TKey>(this IEnumerable<TSource> source, OrderKind kind, Func<TSource, TKey> keySelector) {
			return WhichOrdered<TSource, TKey>(source, kind, (x, i) => keySelector(x));
		}

		/// <summary>
		/// Sorts the indexes into the specified source.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="kind">Indicates if source is sorted ascending or descending.</param>
		/// <returns></returns>
		public static IEnumerable<int> WhichOrdered<TSource>(this IEnumerable<TSource> source, OrderKind kind) {
			return WhichOrdered<TSource, TSource>(source, kind, (x, i) => x);
		}

		/// <summary>
		/// Sorts the indexes into the specified source.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <typeparam name="TKey">The type of the keyelements.</typeparam>
		/// <param name="kind">Indicates if source is sorted ascending or descending.</param>
		/// <param name="keySelector">Function to extract keyelements.</param>
		/// <returns></returns>
		public static IEnumerable<int> WhichOrdered<TSource, TKey>(this IEnumerable<TSource> source, OrderKind kind, Func<TSource, int, TKey> keySelector) {
			// Pairs keep the original index so the key selector can see it and the result can
			// report it.
			IEnumerable<KeyValuePair<int, TSource>> pairs = source.Select((x, i) => new KeyValuePair<int, TSource>(i, x));
			if (kind == OrderKind.Asc) {
				// OrderBy is stable, so equal keys keep their original order. {3, 1, 3} ascending
				// gives 1, 0, 2.
				pairs = pairs.OrderBy(x => keySelector(x.Value, x.Key));
			} else {
				pairs = pairs.OrderByDescending(x => keySelector(x.Value, x.Key));
			}
			// The result is lazy, and source is enumerated and sorted again each time the result
			// is enumerated.
			return pairs.Select(x => x.Key);
		}

		/// <summary>
		/// Computes the differences between the sequential pairs.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <returns></returns>
		public static IEnumerable<double> Diff(this IEnumerable<double> source) {
			// source is enumerated twice, so it must yield the same elements both times. n
			// elements give n - 1 differences, and fewer than two give none: {1, 4, 9} gives {3,
			// 5}.
			return Enumerable.Zip(source, source.Skip(1), (x, y) => y - x);
		}

		/// <summary>
		/// Computes the differences between the sequential pairs.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <returns></returns>
		public static IEnumerable<int> Diff(this IEnumerable<int> source) {
			return Enumerable.Zip(source, source.Skip(1), (x, y) => y - x);
		}

		/// <summary>
		/// Calculates min and max.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="source">The source.</param>
		/// <returns></returns>
		public static IEnumerable<TSource> Range<TSource>(this IEnumerable<TSource> source) {
			// Two passes over source produce {min, max}.
			return new[] { source.Min(), source.Max() };
		}

		#endregion

		/// <summary>
		/// Return median of a sequence.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <returns></returns>
		public static double Median(this IEnumerable<double> source) {
			// Count and the sort each enumerate source.
			int num = source.Count();
			if (num == 0) {
				return Double.NaN;
			}
			if (num == 1) {
				return source.First();
			}
			// NaN sorts before every number, so NaN values take the lowest positions.
			var sorted = source.OrderBy(v => v);
			if ((num & 1) != 0) {
				// An odd count takes the middle value, so {5, 1, 3} gives 3.
				return sorted.ElementAt(num / 2);
			} else {
				// An even count averages the two middle values, so {4, 1, 3, 2} gives (2 + 3) / 2
				// = 2.5.
				return sorted.Skip(num / 2 - 1).Take(2).Average();
			}
		}

	}
}
