/*
 * Returns C++-style iterators over an IList: begin at index 0, and end one past the last element.
 */
using System.Collections.Generic;

namespace ObroRo.CodeStat.CprAnalysis.Linq
{
	public static class ExtensionList
	{
		public static Iterator<T> GetBegin<T>(this IList<T> list)
		{
			return new Iterator<T>(list, 0);
		}

		public static Iterator<T> GetEnd<T>(this IList<T> list)
		{
			return new Iterator<T>(list, list.Count);
		}
	}
}
