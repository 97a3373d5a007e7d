/*
 * Declares a generic read-and-replace selection contract, plus a delegate type for mapping one
 * item sequence onto another.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection
{
	public interface ISelection<TItem>
	{
		IEnumerable<TItem> Selection { get; }
		void SetSelection(IEnumerable<TItem> newSelection);
	}

	/// <summary>
	/// Maps a whole input sequence at once, so the result's count need not match the input's.
	/// </summary>
	public delegate IEnumerable<TOutput> SelectionMapper<TInput, TOutput>(IEnumerable<TInput> input);
}
