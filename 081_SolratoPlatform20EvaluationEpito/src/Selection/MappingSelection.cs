/*
 * Presents a selection of TItem as one of TMapped. Reading maps Selection1.Selection forward
 * through Mapper inside an InvalidatableValue, and writing maps the new values back through
 * ReverseMapper into Selection1.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection 
{
	internal class MappingSelection<TItem, TMapped> : ISelection<TMapped>
	{
		public MappingSelection(ISelection<TItem> selection, SelectionMapper<TItem, TMapped> mapper, SelectionMapper<TMapped, TItem> reverseMapper)
		{
			Selection1 = selection;
			Mapper = mapper;
			ReverseMapper = reverseMapper;
            Mapped = new InvalidatableValue<IEnumerable<TMapped>>(() => Mapper(Selection1.Selection));
		}

		private InvalidatableValue<IEnumerable<TMapped>> Mapped { get; }

		public ISelection<TItem> Selection1 { get; }

		public SelectionMapper<TItem, TMapped> Mapper { get; }

		public SelectionMapper<TMapped, TItem> ReverseMapper { get; }

		public IEnumerable<TMapped> Selection => Mapped.Value;

		public void SetSelection(IEnumerable<TMapped> newSelection) 
		{
			Selection1.SetSelection(ReverseMapper(newSelection));
			// Invalidation comes after the inner write, so the next forward mapping sees the
			// updated inner selection.
			Mapped.Invalidate();
		}
	}
}
