/*
 * Delegate that builds a define-positions table value from generation arguments alone, without a
 * variable or header.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable
{
	using Solrato.Platform20.Common.MethodBuilderModel.Models;

	public delegate DefinePositionTableValue ValueGenerator<TCommand>(PositionTableValueGenerationParameters<TCommand> args);
}
