/*
 * Produces the MDL pieces for one command type: an Aprog, a parameter list and its values,
 * position-table headers, and the define-positions table itself. The parameter list and the
 * headers are derived from the bare command. The other pieces take wrapped generation arguments
 * instead.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
	using System.Collections.Generic;

	using Solrato.Platform20.Common.MethodBuilderModel.Models;
	using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable;

	/// <summary>
	/// Contravariant in TCommand, so a generator written for a base command type can serve derived
	/// commands.
	/// </summary>
	public interface ICommandMdlGenerator<in TCommand>
	{
		void GenerateAprog(AprogGenerationParameters<TCommand> args);

		MdlParameterList GetParameterList(TCommand command);

		MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<TCommand> args);

		/// <summary>
		///     Gets the headers for a command
		/// </summary>
		List<DefinePositionsTableHeader> GetPositionTableHeaders(TCommand command);

		/// <summary>
		///     Generates the define positions table
		/// </summary>
		void GenerateDefinePositionsTable(
			PositionTableGenerationParameters<TCommand> args,
			MethodMdlDefinePositionHandler positionsBuilder);
	}
}
