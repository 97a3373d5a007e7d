/*
 * Delegate shape that builds a define-positions table value for a standard variable named by its
 * header string.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable
{
	using Solrato.Platform20.Common.MethodBuilderModel.Models;

	public delegate DefinePositionTableValue DefaultStandardGenerator<TCommand>(
		string header,
		PositionTableValueGenerationParameters<TCommand> args);
}
