/*
 * Exposes the current chip and a chip state as read-only properties.
 */
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup
{
	public interface IChipProvider
	{
		ChipState ChipState { get; }

		Chip CurrentChip { get; }
	}
}
