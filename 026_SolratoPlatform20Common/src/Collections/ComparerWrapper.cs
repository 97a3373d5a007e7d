/*
 * Adapts a non-generic IComparer to IComparer<T> by passing both arguments straight to the wrapped
 * comparer.
 */
using System.Collections;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Collections
{
	public class ComparerWrapper<T> : IComparer<T>
	{
		private readonly IComparer _comparer;

		public ComparerWrapper(IComparer comparer)
		{
			_comparer = comparer;
		}

		public int Compare(T x, T y)
		{
			return _comparer.Compare(x, y);
		}
	}
}
