/*
 * Computes a whole-number volume for one command at a given position row.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
	using Solrato.Platform20.Common.MethodBuilderModel.Models;

	/// <summary>
	/// Contravariant in TCommand, so a calculator for a base command type also accepts derived
	/// commands.
	/// </summary>
	public interface ISBlockVolumeCalculator<in TCommand>
		where TCommand : BaseCommand
	{
		int GetVolume(TCommand command, ICommandPositionRow row);
	}
}
