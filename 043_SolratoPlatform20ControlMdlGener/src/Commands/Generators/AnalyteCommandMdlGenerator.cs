/*
 * Writes the APROG rows for one analyte-style injection command into the builder carried by the
 * generation arguments, and reuses the position-table and parameter-value logic of the
 * BasicMdlGenerator base. GenerateAprog emits a fixed sequence of rows. It starts with a header
 * naming the command, then flow and flow path, mixing, contact and dissociation times, an optional
 * concentration unit and per-solution data. It ends with the injection type, one block for each
 * injection type and a closing HIDECOMMANDNAME row. Solution, concentration, molecular weight and
 * dilution rows are produced only when interactive run parameters are present, through
 * GenerateInteractiveRunInjectionData.
 */
using System.Globalization;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
	/// <summary>
	/// Generates Mdl for Analyte type of commands based
	/// on a given command type and imports generators from the parent generator.
	/// </summary>
	/// <typeparam name="TCommand">Any class which inherits from the AnalyteCommand</typeparam>
	public class AnalyteCommandMdlGenerator<TCommand> : BasicMdlGenerator<TCommand>
		where TCommand : AnalyteCommand
	{
		/// <summary>
		/// The command's name prefix
		/// </summary>
		private readonly string _commandMdlName;

		/// <summary>
		/// .ctor
		/// </summary>
		/// <param name="configuration">The command's volume provider</param>
		/// <param name="commandMdlName">The command's name prefix</param>
		public AnalyteCommandMdlGenerator(ICommandVolumeCalculator<TCommand> configuration, string commandMdlName)
			:base(configuration)
		{
			// The same prefix appears in the header comment row and as the INJECTTYPE value, so
			// this one string ties both together in the output.
			_commandMdlName = commandMdlName;
		}

		/// <inheritdoc />
		public override void GenerateAprog(AprogGenerationParameters<TCommand> args)
		{
			var aprogBuilder = args.AprogBuilder;
			var command = args.Command;
			// Fields that may be exposed as method variables go through the three-argument Data
			// overload: the fixed value, a %...$id% parameter placeholder and the command's
			// Is...Variable flag, so the builder receives both forms of each such field.
			aprogBuilder.NewRow($"!{_commandMdlName} command: {command.Id}")
						.Complete()
						.NewRow("FLOW")
						.Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
						.Complete()
						.NewRow("FLOWPATH")
						.Data(command.CurrentFlowCellSelectionToString);

			aprogBuilder.NewRow("SHOWCOMMANDNAME")
						.Data(command.Id)
						.Complete();

			// The mix fraction is written as its complement, so a MixFraction of 30 goes out as
			// 70. Apart from that value TTMix carries only placeholders and is tied to IsMix.
			// TTMixWait is tied to both IsStabilizationPeriod and IsMix.
			aprogBuilder.NewRow("TTMix")
						.Data(new MdlParameter("%predippos$id%"))
						.Data(new MdlParameter("%samplepos$id%"))
						.Data(new MdlParameter("%predipmixwithpos$id%"))
						.Data(new MdlParameter("%posmixwith$id%"))
						.Data(new MdlParameter("%posmix$id%"))
						.Data(new MdlParameter("%volmix$id%"))
						.Data(100 - command.MixFraction, new MdlParameter("%mixfraction$id%"), command.IsMixFractionVariable)
						.UseValues(command.IsMix)
						.Complete()
						.NewRow("TTMixWait")
						.Data(command.StabilizationPeriod)
						.UseValues(command.IsStabilizationPeriod)
						.UseValues(command.IsMix);

			aprogBuilder.NewRow("INJECTIONDATA")
						.Data("ContactTime")
						.Data(command.ContactTime, new MdlParameter("%contactTime$id%"), command.IsContactTimeVariable)
						.Complete()
						.NewRow("INJECTIONDATA")
						.Data("DissTime")
						.Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable);

			// A non-null list must hold at least one entry, since index 0 is read without a length
			// check.
			if (args.ConcentrationUnits != null)
			{
				// Only the first concentration unit from the list is written
				aprogBuilder.NewRow("INJECTIONDATA")
					.Data("ConcUnit")
					.Data(args.ConcentrationUnits[0]);
			}


			// The helper reads InteractiveRunParameters without its own null check, so this guard
			// keeps it from being called with none.
			if (args.InteractiveRunParameters != null)
			{
				GenerateInteractiveRunInjectionData(args, command, aprogBuilder);
			}

			aprogBuilder.NewRow("INJECTTYPE").Data(_commandMdlName);

			// All three injection-type blocks are emitted every time. Each comment row and data
			// row is tied to an equality test on InjectionType, and since one enum value is
			// compared, only one block matches. HotelPosition is read with ?. so outside an
			// interactive run null is passed alongside each position placeholder.
			aprogBuilder.NewRow("!High Performance")
						.UseValues(command.InjectionType == InjectionType.HighPerformance)
						.Complete()
						.NewRow("SampleHighPerformance")
						.Data(new MdlParameter("%predippos$id%"),
							new MdlParameter("%posmix$id%"),
							command.IsMix,
							args.InteractiveRunParameters?.HotelPosition)
						.Data(new MdlParameter("%samplepos$id%"),
							new MdlParameter("%posmix$id%"),
							command.IsMix,
							args.InteractiveRunParameters?.HotelPosition)
						.Data(new MdlParameter("%vol$id%"), args.Command, args.InteractiveRunParameters?.HotelPosition)
						.Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
						.Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable)
						.UseValues(command.InjectionType == InjectionType.HighPerformance);

			aprogBuilder.NewRow("!Low Sample Consumption")
						.UseValues(command.InjectionType == InjectionType.LowSampleConsumption)
						.Complete()
						.NewRow("SampleLowConsumption")
						.Data(new MdlParameter("%predippos$id%"),
							new MdlParameter("%posmix$id%"),
							command.IsMix,
							args.InteractiveRunParameters?.HotelPosition)
						.Data(new MdlParameter("%samplepos$id%"),
							new MdlParameter("%posmix$id%"),
							command.IsMix,
							args.InteractiveRunParameters?.HotelPosition)
						.Data(new MdlParameter("%vol$id%"), args.Command, args.InteractiveRunParameters?.HotelPosition)
						.Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
						.Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable)
						.UseValues(command.InjectionType == InjectionType.LowSampleConsumption);

			// Unlike the other two blocks, the clean screen row has no predip position and no mix
			// arguments, only the sample position.
			aprogBuilder.NewRow("!Clean screen")
						.UseValues(command.InjectionType == InjectionType.CleanScreen)
						.Complete()
						.NewRow("CleanScreenInjection")
						.Data(new MdlParameter("%samplepos$id%"), args.InteractiveRunParameters?.HotelPosition)
						.Data(new MdlParameter("%vol$id%"), args.Command, args.InteractiveRunParameters?.HotelPosition)
						.Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
						.Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable)
						.UseValues(command.InjectionType == InjectionType.CleanScreen);

			aprogBuilder.NewRow("HIDECOMMANDNAME").Complete();
		}

		/// <summary>
		/// Generate the data from the interactive run parameters
		/// </summary>
		/// <param name="args">The APROG generation parameters</param>
		/// <param name="command">The command to generate data from</param>
		/// <param name="aprogBuilder">The APROG builder</param>
		private static void GenerateInteractiveRunInjectionData(AprogGenerationParameters<TCommand> args, TCommand command, AprogBuilder aprogBuilder)
		{
			// Solution rows are written for every entry in CommandChannelCycleDataList, used or
			// not, and each is tied to the channel being used and having a non-empty name. For
			// example, a name Buffer on channel 2 yields "Buffer" -c2, with the quotes kept.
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
				// With a fixed solution, one row without a channel suffix is written and tied to
				// the name being non-empty. An empty name still creates the row, holding two quote
				// marks.
				aprogBuilder.NewRow("INJECTIONDATA")
							.Data("Solution")
							.Data($"\"{args.Command.SolutionName}\"")
							.UseValues(!string.IsNullOrEmpty(args.Command.SolutionName));
			}

			// Concentration, molecular weight and dilution follow one pattern. In variable mode,
			// entries without a value get no row at all, and the rest are tied to IsChannelUsed.
			// Values use the invariant culture, so 2.5 on channel 3 becomes 2.5 -c3 whatever the
			// machine locale.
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
				// In fixed mode a single row is always created. A missing value becomes an empty
				// string, and the row is tied to HasValue.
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
			
			if (command.IsDilutionVariable)
			{
				foreach (var cycleCommand in args.InteractiveRunParameters.CommandChannelCycleDataList)
				{
					if (cycleCommand.Dilution.HasValue)
					{
						aprogBuilder.NewRow("INJECTIONDATA")
									.Data("Dilution")
									.Data($"{cycleCommand.Dilution.Value.ToString(CultureInfo.InvariantCulture)} -c{cycleCommand.ChannelNumber}")
									.UseValues(cycleCommand.IsChannelUsed && cycleCommand.Dilution.HasValue);
					}
				}
			}
			else
			{
				aprogBuilder.NewRow("INJECTIONDATA")
							.Data("Dilution")
							.Data(args.Command.Dilution.HasValue ? args.Command.Dilution.Value.ToString(CultureInfo.InvariantCulture) : "")
							.UseValues(args.Command.Dilution.HasValue);
			}
		}
	}
}
