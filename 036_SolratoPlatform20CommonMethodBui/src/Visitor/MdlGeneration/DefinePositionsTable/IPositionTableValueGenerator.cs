/*
 * Produces define-positions table values for one command type, with one method per variable kind:
 * custom variables arrive as CustomVariable objects, standard ones only as a header string.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable
{
	using Solrato.Platform20.Common.MethodBuilderModel.Models;
	using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

	public interface IPositionTableValueGenerator<TCommand>
	{
		DefinePositionTableValue GenerateForCustomVariable(
			CustomVariable variable,
			PositionTableValueGenerationParameters<TCommand> args);

		DefinePositionTableValue GenerateForStandardVariable(
			string header,
			PositionTableValueGenerationParameters<TCommand> args);
	}
}
