/*
 * Writes the APROG rows for a carryover control injection as one fixed chain of rows, with flow
 * rate and contact time taken directly from the command. It also replaces the base parameter list
 * with one built straight from the command. It returns no position-table headers, so the base
 * GenerateDefinePositionsTable hands an empty header list to the position table generator.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
	/// <summary>
	/// Generates Mdl for CarryOver type of commands based on a given command type and imports generators from the parent generator.
	/// </summary>
	public class CarryOverCommandMdlGenerator : BasicMdlGenerator<CarryOverCommand>
	{
		/// <summary>
		/// Construct an CarryOverCommandMdlGenerator
		/// </summary>
		/// <param name="configuration">The command volume provider</param>
		public CarryOverCommandMdlGenerator(ICommandVolumeCalculator<CarryOverCommand> configuration)
			:base(configuration)
		{
		}

		///<inheritdoc />
		public override void GenerateAprog(AprogGenerationParameters<CarryOverCommand> args)
		{
			var aprogBuilder = args.AprogBuilder;
			var command = args.Command;
			// No %...$id% placeholder or variable flag is passed for flow rate or contact time;
			// only the plain command values are written.
			aprogBuilder.NewRow($"!Carryover command command: {command.Id}")
						.Complete()
						.NewRow("FLOW")
						.Data(command.FlowRate)
						.Complete()
						.NewRow("FLOWPATH")
						.Data(command.CurrentFlowCellSelectionToString)
						.Complete()
						.NewRow("INJECTIONDATA")
						.Data("ContactTime")
						.Data(command.ContactTime)
						.Complete()
						.NewRow("SHOWCOMMANDNAME")
						.Data(command.Id)
						.Complete()
						.NewRow("INJECTTYPE")
						.Data("CarryOverControl")
						.Complete()
						.NewRow("!CarryOver injection")
						.Complete()
						.NewRow("CarryOverInjection");
			aprogBuilder.NewRow("HIDECOMMANDNAME");
		}

		/// <inheritdoc />
		public override MdlParameterList GetParameterList(CarryOverCommand command)
		{
			// Uses the command's own parameter list instead of the generic list from
			// CommandMdlGenerator. The base GetParameterValues then resolves values against this
			// list.
			return new MdlParameterList(command);
		}

		/// <inheritdoc />
		public override List<DefinePositionsTableHeader> GetPositionTableHeaders(CarryOverCommand command)
		{
			return new List<DefinePositionsTableHeader>();
		}
	}
}
