/*
 * Writes the APROG rows for a dual injection, in which a parent command holds two child commands
 * whose ids key the per-injection placeholders. Flow, flow path and dissociation time come from
 * the parent, while contact times come from each child and are tagged -i1 and -i2. The final
 * injection row is chosen by the PreWash flag. Like the carryover generator, it builds its
 * parameter list directly from the command and supplies no position-table headers.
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
	/// Generates Mdl for Dual types of commands based on a given command type and imports generators from the parent generator.
	/// </summary>
	public class DualCommandMdlGenerator : BasicMdlGenerator<DualCommand>
	{
		/// <summary>
		/// Construct an DualCommandMdlGenerator
		/// </summary>
		/// <param name="configuration">The command volume provider</param>
		public DualCommandMdlGenerator(ICommandVolumeCalculator<DualCommand> configuration)
	        : base(configuration)
        {
        }

		/// <inheritdoc />
		public override List<DefinePositionsTableHeader> GetPositionTableHeaders(DualCommand command)
		{
			return new List<DefinePositionsTableHeader>();
		}

		/// <inheritdoc />
		public override MdlParameterList GetParameterList(DualCommand command)
		{
			return new MdlParameterList(command);
		}

		///<inheritdoc />
		public override void GenerateAprog(AprogGenerationParameters<DualCommand> args)
		{
			var aprogBuilder = args.AprogBuilder;
			var command = args.Command;
			// ChildCommands[0] and [1] are indexed without a check, so a dual command needs at
			// least two children. The flow and dissociation placeholders are keyed to the first
			// child's id.
			aprogBuilder.NewRow($"!Dual command: {command.Id}")
						.Complete()
						.NewRow("FLOW")
						.Data(command.FlowRate, new MdlParameter("%flow$id%", command.ChildCommands[0].Id), command.IsFlowRateVariable)
						.Complete()
						.NewRow("FLOWPATH")
						.Data(command.CurrentFlowCellSelectionToString);
			aprogBuilder.NewRow("SHOWCOMMANDNAME")
						.Data(command.Id);
			// Contact time gets one row per injection, while dissociation time is written once and
			// tagged -i2.
			aprogBuilder.NewRow("INJECTIONDATA")
						.Data("ContactTime")
						.Data(command.ChildCommands[0].ContactTime, new MdlParameter("%contactTime$id%", command.ChildCommands[0].Id), command.ChildCommands[0].IsContactTimeVariable)
						.Data("-i1")
						.Complete()
						.NewRow("INJECTIONDATA")
						.Data("ContactTime")
						.Data(command.ChildCommands[1].ContactTime, new MdlParameter("%contactTime$id%", command.ChildCommands[1].Id), command.ChildCommands[1].IsContactTimeVariable)
						.Data("-i2")
						.Complete()
						.NewRow("INJECTIONDATA")
						.Data("DissTime")
						.Data(command.DissociationTime, new MdlParameter("%disstime$id%", command.ChildCommands[0].Id), command.IsDissociationTimeVariable)
						.Data("-i2");
			// A non-null list needs at least one entry, since index 0 is read unchecked.
			if (args.ConcentrationUnits != null)
			{
				// Only the first concentration unit from the list is written, once per injection
				aprogBuilder.NewRow("INJECTIONDATA").Data("ConcUnit").Data(args.ConcentrationUnits[0] + " -i1");
				aprogBuilder.NewRow("INJECTIONDATA").Data("ConcUnit").Data(args.ConcentrationUnits[0] + " -i2");
			}

			aprogBuilder.NewRow("INJECTTYPE").Data("DUAL")
						.Complete()
						.NewRow("INJECTTYPE").Data("DUAL");
			// PreWash true selects DualInjectionWithBufferWash and false selects DUALInjection.
			// Both get the same arguments: predip position, sample position and volume for child
			// 0, the same three for child 1, then flow and dissociation keyed to child 0.
			aprogBuilder.NewRow(command.PreWash ? "DualInjectionWithBufferWash" : "DUALInjection")
						.Data(new MdlParameter("%predippos$id%", command.ChildCommands[0].Id))
						.Data(new MdlParameter("%samplepos$id%", command.ChildCommands[0].Id))
						.Data(new MdlParameter("%vol$id%", command.ChildCommands[0].Id))
						.Data(new MdlParameter("%predippos$id%", command.ChildCommands[1].Id))
						.Data(new MdlParameter("%samplepos$id%", command.ChildCommands[1].Id))
						.Data(new MdlParameter("%vol$id%", command.ChildCommands[1].Id))
						.Data(command.FlowRate, new MdlParameter("%flow$id%", command.ChildCommands[0].Id), command.IsFlowRateVariable)
						.Data(command.DissociationTime, new MdlParameter("%disstime$id%", command.ChildCommands[0].Id), command.IsDissociationTimeVariable);
			aprogBuilder.NewRow("HIDECOMMANDNAME");
		}
	}
}
