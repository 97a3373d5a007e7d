/*
 * Writes the APROG rows for a capture injection command into the builder held by the generation
 * arguments. The rows run from a header through flow and flow path, the command name, an optional
 * concentration unit, contact time and the Capture injection type. Solution, concentration and
 * molecular weight data follow when interactive run parameters exist, and the Capture row and
 * HIDECOMMANDNAME close the sequence. Unlike the analyte generator it has no mixing, dissociation
 * time, dilution or choice of injection type.
 */
using System.Globalization;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
	/// <summary>
	/// Generates Mdl for Capture types of commands based on a given command type and imports generators from the parent generator.
	/// </summary>
	public class CaptureCommandMdlGenerator : BasicMdlGenerator<CaptureCommand>
	{
		/// <summary>
		/// Construct a CaptureCommandMdlGenerator
		/// </summary>
		/// <param name="configuration">The command volume provider</param>
		public CaptureCommandMdlGenerator(ICommandVolumeCalculator<CaptureCommand> configuration)
			: base(configuration)
		{
		}

		///<inheritdoc />
		public override void GenerateAprog(AprogGenerationParameters<CaptureCommand> args)
		{
			var aprogBuilder = args.AprogBuilder;
			var command = args.Command;
			aprogBuilder.NewRow($"!Capture command: {command.Id}")
						.Complete()
						.NewRow("FLOW")
						.Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
						.Complete()
						.NewRow("FLOWPATH")
						.Data(command.CurrentFlowCellSelectionToString);
			aprogBuilder.NewRow("SHOWCOMMANDNAME")
						.Data(command.Id);

			// Index 0 is read without a length check, so a non-null list needs at least one unit.
			if (args.ConcentrationUnits != null)
			{
				// Only the first concentration unit from the list is written
				aprogBuilder.NewRow("INJECTIONDATA")
					.Data("ConcUnit")
					.Data(args.ConcentrationUnits[0]);
			}
			
			aprogBuilder.NewRow("INJECTIONDATA")
						.Data("ContactTime")
						.Data(command.ContactTime, new MdlParameter("%contactTime$id%"), command.IsContactTimeVariable)
						.Complete()
						.NewRow("INJECTTYPE").Data("Capture")
						.Complete()
						.NewRow("!Capture injection");
			
			// This comes after the !Capture injection comment row, so the solution data sits
			// between that row and the Capture row. The helper relies on this null check because
			// it reads InteractiveRunParameters directly.
			if (args.InteractiveRunParameters != null)
			{
				GenerateInteractiveRunInjectionData(args, command, aprogBuilder);
			}

			// Positions take HotelPosition through ?., so null is passed outside an interactive
			// run. Flow uses the same value, placeholder and variable-flag form as the FLOW row
			// above.
			aprogBuilder.NewRow("Capture")
						.Data(new MdlParameter("%predippos$id%"), args.InteractiveRunParameters?.HotelPosition)
						.Data(new MdlParameter("%samplepos$id%"), args.InteractiveRunParameters?.HotelPosition)
						.Data(new MdlParameter("%vol$id%"), args.Command, args.InteractiveRunParameters?.HotelPosition)
						.Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable);
			aprogBuilder.NewRow("HIDECOMMANDNAME");
		}

		/// <summary>
		/// Generate the data from the interactive run parameters
		/// </summary>
		/// <param name="args">The APROG generation args</param>
		/// <param name="command">The command to generate data from</param>
		/// <param name="aprogBuilder">The APROG builder</param>
		private static void GenerateInteractiveRunInjectionData(AprogGenerationParameters<CaptureCommand> args, CaptureCommand command, AprogBuilder aprogBuilder)
		{
			// One solution row is written per channel cycle entry, tied to the channel being used
			// and the name being non-empty; a name S1 on channel 4 gives "S1" -c4.
			if (command.IsSolutionVariable)
			{
				foreach (var cycleCommand in args.InteractiveRunParameters.CommandChannelCycleDataList)
				{
					aprogBuilder.NewRow("INJECTIONDATA")
								.Data("Solution")
								.Data($"\"{cycleCommand.SolutionName}\" -c{cycleCommand.ChannelNumber}")
								.UseValues(cycleCommand.IsChannelUsed && !string.IsNullOrEmpty(cycleCommand.SolutionName));
				}
			}
			else
			{
				aprogBuilder.NewRow("INJECTIONDATA")
							.Data("Solution")
							.Data($"\"{args.Command.SolutionName}\"")
							.UseValues(!string.IsNullOrEmpty(args.Command.SolutionName));
			}

			// Entries without a concentration or molecular weight get no row. Values are formatted
			// with the invariant culture, so the decimal separator is a point.
			if (command.IsConcentrationVariable)
			{
				foreach (var cycleCommand in args.InteractiveRunParameters.CommandChannelCycleDataList)
				{
					if (cycleCommand.Concentration.HasValue)
					{
						aprogBuilder.NewRow("INJECTIONDATA")
									.Data("Conc")
									.Data($"{cycleCommand.Concentration.Value.ToString(CultureInfo.InvariantCulture)} -c{cycleCommand.ChannelNumber}")
									.UseValues(cycleCommand.IsChannelUsed && cycleCommand.Concentration.HasValue);
					}
				}
			}
			else
			{
				// In fixed mode the row is always created, with an empty string when no value is
				// set, and it is tied to HasValue.
				aprogBuilder.NewRow("INJECTIONDATA")
							.Data("Conc")
							.Data(args.Command.Concentration.HasValue ? args.Command.Concentration.Value.ToString(CultureInfo.InvariantCulture) : "")
							.UseValues(args.Command.Concentration.HasValue);
			}
			
			if (command.IsMolecularWeightVariable)
			{

				foreach (var cycleCommand in args.InteractiveRunParameters.CommandChannelCycleDataList)
				{
					if (cycleCommand.MolecularWeight.HasValue)
					{
						aprogBuilder.NewRow("INJECTIONDATA")
									.Data("MW")
									.Data($"{cycleCommand.MolecularWeight.Value.ToString(CultureInfo.InvariantCulture)} -c{cycleCommand.ChannelNumber}")
									.UseValues(cycleCommand.IsChannelUsed && cycleCommand.MolecularWeight.HasValue);
					}
				}
			}
			else
			{
				aprogBuilder.NewRow("INJECTIONDATA")
							.Data("MW")
							.Data(args.Command.MolecularWeight.HasValue ? args.Command.MolecularWeight.Value.ToString(CultureInfo.InvariantCulture) : "")
							.UseValues(args.Command.MolecularWeight.HasValue);
			}
		}
	}
}
