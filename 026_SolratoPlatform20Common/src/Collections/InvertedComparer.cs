/*
 * Reverses any non-generic comparer's order by calling it with the two arguments swapped, so
 * ascending becomes descending.
 */
using System.Collections;

namespace Solrato.Platform20.Common.Collections
{
	public class InvertedComparer : IComparer
	{
		public InvertedComparer(IComparer comparer)
		{
			this.Comparer = comparer;
		}

		public IComparer Comparer { get; private set; }

		public int Compare(object x, object y)
		{
			return this.Comparer.Compare(y, x);
		}
	}
}
