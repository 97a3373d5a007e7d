/*
 * Produces the aprog rows, parameter names, parameter values and a two-column position table for a
 * classic solvent-correction command. Each solution in the cycle gets its own INJECTTYPE row and
 * inject call, and each call refers to per-solution predip and sample position placeholders plus
 * %vol$id%. Flow is written as a fixed value, and the volume is computed from the command's own
 * contact time and flow rate. GetParameterList and GetParameterValues produce the same set of
 * names.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
using Solrato.Platform20.Control.VolumeCalculations.Calculators;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
	public class SolventCorrectionCommandMdlGenerator : ICommandMdlGenerator<SolventCorrectionClassicCommand>
	{
		public SolventCorrectionCommandMdlGenerator()
		{
			// Every column without its own generator, and every custom variable, yields a locked
			// empty value; the Solution column below is locked as well.
			var positionTableValueGenerator = new PositionTableValueGenerator<SolventCorrectionClassicCommand>(
				new DefaultStandardGenerator<SolventCorrectionClassicCommand>((header, args) => DefinePositionTableValue.NullValue(true)),
				new CustomVariableGenerator<SolventCorrectionClassicCommand>((variable, args) => DefinePositionTableValue.NullValue(true))
			);

			positionTableValueGenerator.AddGenerator("Position", args =>
				new DefinePositionTableValue(CommandMdlGenerator.MdlName(args.Channel.SolutionPosition), false)
			);

			positionTableValueGenerator.AddGenerator("Solution", args =>
				DefinePositionTableValue.NullableStringValue(
					args.Channel.IsChannelUsed ? args.Channel.SolutionName : args.UsedBuffer,
					true)
			);

			// Unlike the kinetics generator, every row type is included in the table.
			PositionTableGenerator = new CommandPositionTableGenerator<SolventCorrectionClassicCommand>(
				positionTableValueGenerator,
				r => true
			);
		}

		private CommandPositionTableGenerator<SolventCorrectionClassicCommand> PositionTableGenerator { get; }

		public void GenerateAprog(AprogGenerationParameters<SolventCorrectionClassicCommand> args)
		{
			var aprogBuilder = args.AprogBuilder;
			var command = args.Command;

			// Flow is a plain value here, not a %flow$id% parameter, so it cannot be varied.
			aprogBuilder
				.NewRow("!SolventCorrectionClassiccommand: " + command.Id)
				.Complete()
				.NewRow("FLOW")
				.Data(command.FlowRate)
				.Complete()
				.NewRow("FLOWPATH")
				.Data(command.CurrentFlowCellSelectionToString);

			aprogBuilder
				.NewRow("SHOWCOMMANDNAME")
				.Data(command.Id);

			// Each INJECTTYPE row immediately precedes its own inject call.
			for (var i = 1; i <= command.NumberOfSolutionsPerCycle; i++)
			{
				aprogBuilder
					.NewRow("INJECTTYPE")
					.Data("SolventCorrectionClassic")
					.Complete()
					.NewRow(BuildInjectCall(command, i));
			}

			aprogBuilder.NewRow("HIDECOMMANDNAME");
		}

		public void GenerateDefinePositionsTable(PositionTableGenerationParameters<SolventCorrectionClassicCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
		{
			this.PositionTableGenerator.Generate(args, positionsBuilder, this.GetPositionTableHeaders(args.Command));
		}

		public MdlParameterList GetParameterList(SolventCorrectionClassicCommand command)
		{
			var parameterList = new MdlParameterList(command);

			for (var i = 1; i <= command.NumberOfSolutionsPerCycle; i++)
			{
				parameterList.Add(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(i));
				parameterList.Add(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(i));
			}

			// Volume is the only parameter that is not per solution; there are no variable-time or
			// variable-flow parameters.
			parameterList.Add("%vol$id%");

			return parameterList;
		}

		public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<SolventCorrectionClassicCommand> args)
		{
			var command = args.Command;
			var cycleData = args.CycleData;

			var parametersValues = new MdlParametersValues(args.Command.Id);

			for (var i = 1; i <= command.NumberOfSolutionsPerCycle; i++)
			{
				var injectNumber = i;

				// Both parameters come from the first row with this inject number, whatever its
				// row type, and both use channel 0, so predip and sample hold the same position.
				parametersValues.Add(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber), CommandMdlGenerator.MdlName(cycleData.PositionRows.First(x => x.InjectNumber == injectNumber).Channels[0].SolutionPosition));
				parametersValues.Add(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber), CommandMdlGenerator.MdlName(cycleData.PositionRows.First(x => x.InjectNumber == injectNumber).Channels[0].SolutionPosition));
			}

			// The volume is computed from the command's contact time and flow rate, not from cycle
			// rows, so it is identical for every solution.
			parametersValues.Add("%vol$id%", BasicVolumeCalculations.CalculateVolumeAsInvariantString(command.ContactTime, command.FlowRate));

			return parametersValues;
		}

		public List<DefinePositionsTableHeader> GetPositionTableHeaders(SolventCorrectionClassicCommand command)
		{
			return new List<DefinePositionsTableHeader>()
			{
				new DefinePositionsTableHeader("Position"),
				new DefinePositionsTableHeader("Solution")
			};
		}

		private static string BuildInjectCall(SolventCorrectionClassicCommand command, int injectNumber)
		{
			var builder = new AprogBuilder(command.Id);

			// Every solution except the last uses SCclassic and the last uses SCclassicEnd, with
			// identical arguments. With one solution, only SCclassicEnd is written.
			if (injectNumber != command.NumberOfSolutionsPerCycle)
			{
				builder
					.NewRow("SCclassic")
					.Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber)))
					.Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber)))
					.Data(new MdlParameter("%vol$id%"))
					.Data(command.FlowRate)
					.Complete()
					.NewRow("\n");
			}
			else
			{
				builder
					.NewRow("SCclassicEnd")
					.Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber)))
					.Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber)))
					.Data(new MdlParameter("%vol$id%"))
					.Data(command.FlowRate)
					.Complete()
					.NewRow("\n");
			}

			return builder.FetchResultAsString();
		}
	}
}
