/*
 * Combines two, three or four sequences element by element through the caller's zipper function.
 * The work is lazy: the enumerators are fetched only when the result is first enumerated, and one
 * result is produced each time the first sequence advances. All inputs must have the same length.
 * A mismatch raises ArgumentException, but only after the results for the common prefix have
 * already been yielded.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Collections
{
	public static class Composer
	{
		/// <summary>
		/// Zip must be used instead of for-loop as the inputs support also deferred execution.
		/// </summary>
		public static IEnumerable<TResult> Zip<TInput1, TInput2, TResult>
			(IEnumerable<TInput1> input1, IEnumerable<TInput2> input2, Func<TInput1, TInput2, TResult> zipper)
		{
			IEnumerator<TInput1> e1 = input1.GetEnumerator();
			IEnumerator<TInput2> e2 = input2.GetEnumerator();
			// The first sequence drives the loop and the others are advanced in step with it, so
			// this is where a shorter other sequence is found. Example: lengths 3 and 2 yield two
			// results, then throw on the third step.
			while(e1.MoveNext())
			{
				if(e2.MoveNext())
				{
					yield return zipper(e1.Current, e2.Current);
				}
				else
				{
					throw new ArgumentException("Sequences must be of the same length.");
				}
			}
			// Once the first sequence has ended, any further element in another sequence means
			// that one was longer. For example, lengths 2 and 3 yield two results and then throw.
			if(e2.MoveNext())
			{
				throw new ArgumentException("Sequences must be of the same length.");
			}
		}

		/// <summary>
		/// Zip must be used instead of for-loop as the inputs support also deferred execution.
		/// </summary>
		public static IEnumerable<TResult> Zip<TInput1, TInput2, TInput3, TResult>
			(IEnumerable<TInput1> input1, IEnumerable<TInput2> input2, IEnumerable<TInput3> input3,
			Func<TInput1, TInput2, TInput3, TResult> zipper)
		{
			IEnumerator<TInput1> e1 = input1.GetEnumerator();
			IEnumerator<TInput2> e2 = input2.GetEnumerator();
			IEnumerator<TInput3> e3 = input3.GetEnumerator();
			while(e1.MoveNext())
			{
				// The && stops at the first sequence that has ended, which is enough because any
				// of them ending throws.
				if(e2.MoveNext() && e3.MoveNext())
				{
					yield return zipper(e1.Current, e2.Current, e3.Current);
				}
				else
				{
					throw new ArgumentException("Sequences must be of the same length.");
				}
			}
			if(e2.MoveNext() || e3.MoveNext())
			{
				throw new ArgumentException("Sequences must be of the same length.");
			}
		}

		/// <summary>
		/// Zip must be used instead of for-loop as the inputs support also deferred execution.
		/// </summary>
		public static IEnumerable<TResult> Zip<TInput1, TInput2, TInput3, TInput4, TResult>
			(IEnumerable<TInput1> input1, IEnumerable<TInput2> input2, IEnumerable<TInput3> input3,
			IEnumerable<TInput4> input4, Func<TInput1, TInput2, TInput3, TInput4, TResult> zipper)
		{
			IEnumerator<TInput1> e1 = input1.GetEnumerator();
			IEnumerator<TInput2> e2 = input2.GetEnumerator();
			IEnumerator<TInput3> e3 = input3.GetEnumerator();
			IEnumerator<TInput4> e4 = input4.GetEnumerator();
			while(e1.MoveNext())
			{
				if(e2.MoveNext() && e3.MoveNext() && e4.MoveNext())
				{
					yield return zipper(e1.Current, e2.Current, e3.Current, e4.Current);
				}
				else
				{
					throw new ArgumentException("Sequences must be of the same length.");
				}
			}
			if(e2.MoveNext() || e3.MoveNext() || e4.MoveNext())
			{
				throw new ArgumentException("Sequences must be of the same length.");
			}
		}
	}
}
