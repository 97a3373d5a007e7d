/*
 * Writes the APROG rows for an enhancement command into the builder carried by the arguments, in a
 * fixed order: a comment row, flow, flow path, show-name, an optional concentration unit, contact
 * time, inject type, optional interactive injection data, the Enhancement instruction and
 * hide-name. The constructor only hands the volume calculator to the base generator. Interactive
 * injection data is written only when interactive run parameters exist. For solution,
 * concentration and molecular weight alike, a variable field yields one row per channel from the
 * cycle data list, while a fixed field yields a single row from the command.
 */
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
	/// <summary>
	/// Generate MDL definitions for enhancement command
	/// </summary>
	public class EnhancementCommandMdlGenerator : BasicMdlGenerator<EnhancementCommand>
	{
        /// <summary>
        /// Constructor for EnhancementCommandMdlGenerator
        /// </summary>
        /// <param name="configuration">the method builder configuration</param>
        public EnhancementCommandMdlGenerator(ICommandVolumeCalculator<EnhancementCommand> configuration) : base(configuration)
        {
        }

        /// <summary>
        /// Method generates the APROG instruction tags
        /// </summary>
        /// <param name="args">the command to generate data for</param>
        public override void GenerateAprog(AprogGenerationParameters<EnhancementCommand> args)
		{
			var command = args.Command;
			var aprogBuilder = args.AprogBuilder;


			aprogBuilder
				.NewRow("!Enhancement command: " + command.Id).Complete()
				.NewRow("FLOW").Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable).Complete()
				.NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString);

			aprogBuilder.NewRow("SHOWCOMMANDNAME").Data(command.Id);

			// Only the first concentration unit in the collection is written.
			if (args.ConcentrationUnits != null)
			{
				aprogBuilder
					.NewRow("INJECTIONDATA").Data("ConcUnit").Data(args.ConcentrationUnits[0]);
			}
			aprogBuilder
				.NewRow("INJECTIONDATA").Data("ContactTime").Data(command.ContactTime, new MdlParameter("%contactTime$id%"), command.IsContactTimeVariable).Complete()
				.NewRow("INJECTTYPE").Data("Enhancement");

			// Without interactive run parameters, no solution, concentration or molecular weight
			// rows are written.
			if (args.InteractiveRunParameters != null)
				GenerateInteractiveRunInjectionData(args, command, aprogBuilder);

			// The position and volume arguments pass the interactive hotel position when there is
			// one; otherwise the null-conditional access passes null.
			aprogBuilder
				.NewRow("Enhancement")
				.Data(new MdlParameter("%predippos$id%"), args.InteractiveRunParameters?.HotelPosition)
				.Data(new MdlParameter("%samplepos$id%"), args.InteractiveRunParameters?.HotelPosition)
				.Data(new MdlParameter("%vol$id%"), args.Command, args.InteractiveRunParameters?.HotelPosition)
				.Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable);
			aprogBuilder.NewRow("HIDECOMMANDNAME");
		}

		private static void GenerateInteractiveRunInjectionData(AprogGenerationParameters<EnhancementCommand> args,
			EnhancementCommand command, AprogBuilder aprogBuilder)
		{
			// Solution name
			if (command.IsSolutionVariable)
			{
				// One row per channel, so solution Buffer on channel 2 gives the value "Buffer"
				// -c2; UseValues is false when the channel is unused or its name is empty.
				foreach (var data in args.InteractiveRunParameters.CommandChannelCycleDataList)
				{
					aprogBuilder
						.NewRow("INJECTIONDATA").Data("Solution")
						.Data(@"""" + data.SolutionName + @""" -c" + data.ChannelNumber)
						.UseValues(data.IsChannelUsed && !string.IsNullOrEmpty(data.SolutionName));
				}
			}
			else
			{
				aprogBuilder
					.NewRow("INJECTIONDATA").Data("Solution")
					.Data(@"""" + args.Command.SolutionName + @"""")
					.UseValues(!string.IsNullOrEmpty(args.Command.SolutionName));
			}
			
			// Concentration
			if (command.IsConcentrationVariable)
			{
				foreach (var data in args.InteractiveRunParameters.CommandChannelCycleDataList)
				{
					// Channels with no concentration get no row at all rather than a row with
					// UseValues set to false.
					if (data.Concentration.HasValue)
					{
						// Invariant culture keeps the decimal point, so 1.5 on channel 3 is
						// written as 1.5 -c3 in any locale.
						aprogBuilder
							.NewRow("INJECTIONDATA").Data("Conc")
							.Data(data.Concentration.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) +
							      " -c" + data.ChannelNumber)
							.UseValues(data.IsChannelUsed && data.Concentration.HasValue);
					}
				}
			}
			else
			{
				// A fixed concentration writes an empty value with UseValues false when the
				// command has none.
				aprogBuilder
					.NewRow("INJECTIONDATA").Data("Conc")
					.Data((args.Command.Concentration.HasValue
						? args.Command.Concentration.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)
						: ""))
					.UseValues(args.Command.Concentration.HasValue);
			}

			// MW
			if (command.IsMolecularWeightVariable)
			{
				// Follows the same per-channel rule as concentration: channels without a molecular
				// weight are skipped.
				foreach (var data in args.InteractiveRunParameters.CommandChannelCycleDataList)
				{
					if (data.MolecularWeight.HasValue)
					{
						aprogBuilder
							.NewRow("INJECTIONDATA").Data("MW")
							.Data(data.MolecularWeight.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)
							      + " -c" + data.ChannelNumber)
							.UseValues(data.IsChannelUsed && data.MolecularWeight.HasValue);
					}
				}
			}
			else
			{
				aprogBuilder
					.NewRow("INJECTIONDATA").Data("MW")
					.Data(args.Command.MolecularWeight.HasValue
						? args.Command.MolecularWeight.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)
						: "")
					.UseValues(args.Command.MolecularWeight.HasValue);
			}
		}
	}
}
