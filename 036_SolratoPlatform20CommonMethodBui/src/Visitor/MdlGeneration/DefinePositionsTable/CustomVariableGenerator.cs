/*
 * Delegate shape that builds a define-positions table value from a custom variable plus typed
 * generation arguments.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable
{
	using Solrato.Platform20.Common.MethodBuilderModel.Models;
	using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

	public delegate DefinePositionTableValue CustomVariableGenerator<TCommand>(
		CustomVariable variable,
		PositionTableValueGenerationParameters<TCommand> args);
}
