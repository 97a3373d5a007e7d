/*
 * Produces everything the MDL output needs for a single-cycle kinetics command, in which several
 * concentrations are injected one after another within one cycle: the aprog rows, the list of
 * parameter names, their values and the define-positions table. GenerateAprog writes placeholders
 * such as %vol$id%, %flow$id% and one predip and one sample position per injection.
 * GetParameterList declares those names and GetParameterValues fills them from the cycle's
 * position rows, so the three must be changed together. The constructor builds the per-column
 * value generators once, and GenerateDefinePositionsTable reuses them for every table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
using Solrato.Platform20.Control.VolumeCalculations.Calculators;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
	public class SingleCycleKineticsCommandMdlGenerator : ICommandMdlGenerator<SingleCycleKineticsCommand>
	{
		public SingleCycleKineticsCommandMdlGenerator()
		{
			// Any header without its own generator gets an empty value, which is locked when the
			// method is GxP locked; custom variables fall back to the default custom-variable
			// generator.
			var positionTableValueGenerator = new PositionTableValueGenerator<SingleCycleKineticsCommand>(
				new DefaultStandardGenerator<SingleCycleKineticsCommand>((header, args) => DefinePositionTableValue.NullValue(args.IsGxPLocked)),
				DefaultDefinePositionsTableGenerator<SingleCycleKineticsCommand>.DefaultCustomVariableGenerator
			);

			positionTableValueGenerator.AddGenerator("Position", args =>
				new DefinePositionTableValue(CommandMdlGenerator.MdlName(args.Channel.SolutionPosition), false)
			);

			// For a used channel, the solution name is read from the matching channel of the first
			// row with InjectNumber 1, not from the current row, so every injection row shows the
			// first injection's solution. First throws if that row or channel number is absent.
			// Unused channels show the buffer.
			positionTableValueGenerator.AddGenerator("Solution", args =>
				DefinePositionTableValue.NullableStringValue(
					args.Channel.IsChannelUsed ? args.CycleData.PositionRows.First(r => r.InjectNumber == 1).Channels.First(c => c.ChannelNumber == args.Channel.ChannelNumber).SolutionName : args.UsedBuffer,
					args.IsGxPLocked || !args.Command.IsSolutionVariable)
			);

			// Molecular weight also comes from injection 1. It is null for unused channels or a
			// missing weight, and it is formatted with the invariant culture so the decimal
			// separator is always '.'.
			positionTableValueGenerator.AddGenerator("MW", args =>
				new DefinePositionTableValue(
					args.Channel.IsChannelUsed ? args.CycleData.PositionRows.First(r => r.InjectNumber == 1).Channels.First(c => c.ChannelNumber == args.Channel.ChannelNumber).MolecularWeight?.ToString(CultureInfo.InvariantCulture)
						: null,
					args.IsGxPLocked ||  !args.Command.IsMolecularWeightVariable)
			);

			// The lock follows IsSolutionVariable, not a control-type flag of its own.
			positionTableValueGenerator.AddGenerator("ControlType", args =>
				new DefinePositionTableValue(args.Control.ControlType(args.Channel, args.Row.PositionRowType).ToString(), args.IsGxPLocked || !args.Command.IsSolutionVariable)
			);

			// Unlike Solution and MW, the concentration is read from the current row's channel, so
			// each injection row can show its own concentration.
			positionTableValueGenerator.AddGenerator("Conc", args =>
				new DefinePositionTableValue(
					args.Channel.IsChannelUsed ? args.Channel.Concentration?.ToString(CultureInfo.InvariantCulture)
						: null,
					args.IsGxPLocked || !args.Command.IsConcentrationVariable)
			);

			// Only Injection rows reach the table; predip rows are filtered out.
			PositionTableGenerator = new CommandPositionTableGenerator<SingleCycleKineticsCommand>(
				positionTableValueGenerator,
				r => r.PositionRowType == PositionRowType.Injection
			);
		}

		private CommandPositionTableGenerator<SingleCycleKineticsCommand> PositionTableGenerator { get; }

		public void GenerateAprog(AprogGenerationParameters<SingleCycleKineticsCommand> args)
		{
			var aprogBuilder = args.AprogBuilder;
			var command = args.Command;

			// The flow row is given the fixed rate, the %flow$id% placeholder and the variable
			// flag, so it stays consistent with the parameter list.
			aprogBuilder
				.NewRow("!Single cycle kinetics command: " + command.Id)
				.Complete()
				.NewRow("FLOW")
				.Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
				.Complete()
				.NewRow("FLOWPATH")
				.Data(command.CurrentFlowCellSelectionToString);

			aprogBuilder
				.NewRow("SHOWCOMMANDNAME")
				.Data(command.Id);

			// All INJECTTYPE rows are written before any INJECTIONDATA row. When
			// ConcentrationsPerCycle is 0, neither loop writes anything.
			for (var i = 1; i <= command.ConcentrationsPerCycle; i++)
			{
				aprogBuilder.NewRow("INJECTTYPE").Data("SingleCycleKinetics");
			}

			for (var i = 1; i <= command.ConcentrationsPerCycle; i++)
			{
				aprogBuilder
					.NewRow("INJECTIONDATA")
					.Data("ContactTime")
					.Data(command.ContactTime, new MdlParameter("%contactTime$id%"), command.IsContactTimeVariable)
					.Complete()
					.NewRow("INJECTIONDATA")
					.Data("DissTime")
					.Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable);

				// Only the first concentration unit is used, and it is repeated for every
				// injection.
				if (args.ConcentrationUnits != null)
				{
					aprogBuilder.NewRow("INJECTIONDATA").Data("ConcUnit").Data(args.ConcentrationUnits[0]);
				}

				// The inject call is built in a separate builder and inserted here as one row of
				// text.
				aprogBuilder.NewRow(BuildInjectCall(command, i));
			}

			aprogBuilder.NewRow("HIDECOMMANDNAME");
		}

		public MdlParameterList GetParameterList(SingleCycleKineticsCommand command)
		{
			var parameterList = new MdlParameterList(command);

			// Names are indexed from 1; for example, 3 concentrations give 6 position names,
			// followed by %vol$id%.
			for (var i = 1; i <= command.ConcentrationsPerCycle; i++)
			{
				parameterList.Add(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(i));
				parameterList.Add(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(i));
			}

			// Always listed, because FirstSeqKInject always refers to it.
			parameterList.Add("%vol$id%");

			// Flow, contact time and dissociation time are listed only when variable, which
			// matches the values GetParameterValues adds under the same conditions.
			if (command.IsFlowRateVariable)
			{
				parameterList.Add("%flow$id%");
			}

			if (command.IsContactTimeVariable)
			{
				parameterList.Add("%contactTime$id%");
			}

			if (command.IsDissociationTimeVariable)
			{
				parameterList.Add("%disstime$id%");
			}

			return parameterList;
		}

		public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<SingleCycleKineticsCommand> args)
		{
			var command = args.Command;
			var cycleData = args.CycleData;

			var parametersValues = new MdlParametersValues(command.Id);

			for (var i = 1; i <= command.ConcentrationsPerCycle; i++)
			{
				var injectNumber = i;

				// Without a predip, the predip parameter takes the injection row's position, so
				// the inject call receives the sample position twice.
				if (command.UsePredipPosition)
				{
					parametersValues.Add(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber), CommandMdlGenerator.MdlName(cycleData.GetFirstRowOfInjectAndType(injectNumber, PositionRowType.Predip).Channels[0].SolutionPosition));
				}
				else
				{
					parametersValues.Add(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber), CommandMdlGenerator.MdlName(cycleData.GetFirstRowOfInjectAndType(injectNumber, PositionRowType.Injection).Channels[0].SolutionPosition));
				}

				// The sample position comes from the first work-surface row of this injection, skipping
				// any predip row, taking channel 0 only.
				parametersValues.Add(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber), CommandMdlGenerator.MdlName(cycleData.GetFirstRowOfInjectAndType(injectNumber, PositionRowType.Injection).Channels[0].SolutionPosition));
			}

			// Variable values come from injection 1's row, otherwise from the command; either way
			// every injection shares the one volume computed below.
			var contactTime = command.IsContactTimeVariable ? cycleData.GetFirstRowOfInjectAndType(1, PositionRowType.Injection).ContactTime : command.ContactTime;

			var flowRate = command.IsFlowRateVariable ? cycleData.GetFirstRowOfInjectAndType(1, PositionRowType.Injection).FlowRate : command.FlowRate;

			var volume = BasicVolumeCalculations.CalculateVolumeAsInvariantString(contactTime, flowRate);

			parametersValues.Add("%vol$id%", volume);

			if (command.IsFlowRateVariable)
			{
				parametersValues.Add("%flow$id%", cycleData.GetFirstRowOfInjectAndType(1, PositionRowType.Injection).FlowRate);
			}

			if (command.IsDissociationTimeVariable)
			{
				parametersValues.Add("%disstime$id%", cycleData.GetFirstRowOfInjectAndType(1, PositionRowType.Injection).DissociationTime);
			}

			if (command.IsContactTimeVariable)
			{
				parametersValues.Add("%contactTime$id%", cycleData.GetFirstRowOfInjectAndType(1, PositionRowType.Injection).ContactTime);
			}

			return parametersValues;
		}

		public List<DefinePositionsTableHeader> GetPositionTableHeaders(SingleCycleKineticsCommand command)
		{
			return CommandMdlGenerator.GenericPositionTableHeaderList(command);
		}

		public void GenerateDefinePositionsTable(PositionTableGenerationParameters<SingleCycleKineticsCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
		{
			this.PositionTableGenerator.Generate(args, positionsBuilder, this.GetPositionTableHeaders(args.Command));
		}

		/// <summary>
		/// Selects the instrument call by position in the sequence. For 3 concentrations this gives
		/// FirstSeqKInject, then SeqKInject 2, then LastSeqKInject 3.
		/// </summary>
		private static string BuildInjectCall(SingleCycleKineticsCommand command, int injectNumber)
		{
			var builder = new AprogBuilder(command.Id);

			// This test comes first, so with a single concentration only FirstSeqKInject is
			// written and no LastSeqKInject follows. Only the first call carries volume, flow,
			// dissociation time and the total count.
			if (injectNumber == 1)
			{
				builder
					.NewRow("FirstSeqKInject")
					.Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber)))
					.Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber)))
					.Data(new MdlParameter("%vol$id%"))
					.Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
					.Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable)
					.Data(command.ConcentrationsPerCycle)
					.Complete()
					.NewRow("\n");
			}
			else if (injectNumber == command.ConcentrationsPerCycle)
			{
				builder
					.NewRow("LastSeqKInject")
					.Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber)))
					.Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber)))
					.Data(injectNumber.ToString(CultureInfo.InvariantCulture))
					.Complete()
					.NewRow("\n");
			}
			else
			{
				builder
					.NewRow("SeqKInject")
					.Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber)))
					.Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber)))
					.Data(injectNumber.ToString(CultureInfo.InvariantCulture))
					.Complete()
					.NewRow("\n");
			}

			// Each branch ends with a newline row, so consecutive inject calls do not run
			// together.
			return builder.FetchResultAsString();
		}
	}
}
