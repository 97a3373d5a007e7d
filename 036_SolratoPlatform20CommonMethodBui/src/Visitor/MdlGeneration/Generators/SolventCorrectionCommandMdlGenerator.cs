/*
 * Generates the program, parameters and position table for a classic solvent correction. It
 * injects NumberOfSolutionsPerCycle solutions in turn, numbered from 1. The same inject number
 * drives three things in step: the predip and sample placeholder names from
 * MethodMdlHandlerCommands, their values taken from the position row with that InjectNumber, and
 * the SCclassic or SCclassicEnd call. The position table has only Position and Solution columns,
 * filled by custom generators registered in the constructor. Every other header or custom variable
 * gets a null value.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class SolventCorrectionCommandMdlGenerator : ICommandMdlGenerator<SolventCorrectionClassicCommand>
    {
        private CommandPositionTableGenerator<SolventCorrectionClassicCommand> PositionTableGenerator { get; }

        public SolventCorrectionCommandMdlGenerator()
        {
            // Standard headers and custom variables both resolve to a null value, so only the two
            // columns registered below carry data.
            var standardGenerator = new DefaultStandardGenerator<SolventCorrectionClassicCommand>(
                (header, args) => DefinePositionTableValue.NullValue());
            var customVariableGenerator = new CustomVariableGenerator<SolventCorrectionClassicCommand>(
                (variable, args) => DefinePositionTableValue.NullValue());

            var defineTableValueGenerator = new PositionTableValueGenerator<SolventCorrectionClassicCommand>(
                standardGenerator,
                customVariableGenerator);

            defineTableValueGenerator.AddGenerator("Position",
                args => new DefinePositionTableValue(CommandMdlGenerator.MdlName(args.Channel.SolutionPosition)));

            // For an unused channel, the Solution column shows the buffer in use instead of the
            // channel's solution name.
            defineTableValueGenerator.AddGenerator("Solution", args =>
                DefinePositionTableValue.NullableStringValue(
                    args.Channel.IsChannelUsed ? args.Channel.SolutionName : args.UsedBuffer));

            // The filter accepts every position row, unlike generators that keep only rows of one
            // PositionRowType.
            PositionTableGenerator = new CommandPositionTableGenerator<SolventCorrectionClassicCommand>(
                defineTableValueGenerator, x => true);
        }

        public void GenerateAprog(AprogGenerationParameters<SolventCorrectionClassicCommand> args)
        {
            var aprog = args.AprogBuilder;
            var command = args.Command;

            aprog
                .NewRow("!SolventCorrectionClassiccommand: " + command.Id)
                .Complete()
                .NewRow("FLOW")
                .Data(command.FlowRate)
                .Complete()
                .NewRow("FLOWPATH")
                .Data(command.CurrentFlowCellSelectionToString);

            // Each solution gets an INJECTTYPE row followed by a row whose text is the whole
            // inject call built separately. With NumberOfSolutionsPerCycle at zero or less, only
            // the header rows are written.
            for (var injectNumber = 1; injectNumber <= command.NumberOfSolutionsPerCycle; injectNumber++)
            {
                aprog
                    .NewRow("INJECTTYPE").Data("SolventCorrectionClassic")
                    .Complete()
                    .NewRow(BuildInjectCall(command, injectNumber));
            }
        }

        /// <inheritdoc />
        public void GenerateDefinePositionsTable(
            PositionTableGenerationParameters<SolventCorrectionClassicCommand> args,
            MethodMdlDefinePositionHandler positionsBuilder)
        {
            PositionTableGenerator.Generate(args, positionsBuilder, GetPositionTableHeaders(args.Command));
        }

        public MdlParameterList GetParameterList(SolventCorrectionClassicCommand command)
        {
            var parameterList = new MdlParameterList(command);

            // The per-inject predip and sample names are added first, then a single shared vol
            // placeholder that every inject reuses.
            for (var injectNumber = 1; injectNumber <= command.NumberOfSolutionsPerCycle; injectNumber++)
            {
                parameterList.Add(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber));
                parameterList.Add(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber));
            }

            // vol
            parameterList.Add("%vol$id%");

            return parameterList;
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<SolventCorrectionClassicCommand> args)
        {
            var command = args.Command;
            var commandCycleData = args.CycleData;
            var parameterValues = new MdlParametersValues(args.Command.Id);

            // The predip and sample values are both the MdlName of the first channel's
            // SolutionPosition in the first row with this InjectNumber. Enumerable.First throws
            // InvalidOperationException when no row has that number, so the cycle data must hold a
            // row for each inject from 1 to NumberOfSolutionsPerCycle.
            for (var injectNumber = 1; injectNumber <= command.NumberOfSolutionsPerCycle; injectNumber++)
            {
                parameterValues.Add(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber), CommandMdlGenerator.MdlName(
                    commandCycleData.PositionRows.First(x => x.InjectNumber == injectNumber).Channels[0].SolutionPosition));
                parameterValues.Add(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber), CommandMdlGenerator.MdlName(
                    commandCycleData.PositionRows.First(x => x.InjectNumber == injectNumber).Channels[0].SolutionPosition));
            }

            // One volume, derived from contact time and flow rate, serves all injects in the
            // cycle.
            parameterValues.Add("%vol$id%",
                BaseCommand.CalculateVolumeAsInvariantString(command.ContactTime, command.FlowRate));

            return parameterValues;
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(SolventCorrectionClassicCommand command)
        {
            return new List<DefinePositionsTableHeader>
            {
                new DefinePositionsTableHeader("Position"),
                new DefinePositionsTableHeader("Solution")
            };
        }

        /// <summary>
        /// The call is rendered through its own builder for the command's Id, then returned as a
        /// string for the caller to use as a row. Only the last inject uses SCclassicEnd. With
        /// three solutions, injects 1 and 2 write SCclassic and inject 3 writes SCclassicEnd. Both
        /// forms end with a row holding a newline.
        /// </summary>
        private static string BuildInjectCall(SolventCorrectionClassicCommand command, int injectNumber)
        {
            var builder = new AprogBuilder(command.Id);
            if (injectNumber != command.NumberOfSolutionsPerCycle)
            {
                builder.NewRow("SCclassic")
                    .Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber)))
                    .Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber)))
                    .Data(new MdlParameter("%vol$id%"))
                    .Data(command.FlowRate)
                    .Complete()
                    .NewRow("\n");
            }
            else
            {
                builder.NewRow("SCclassicEnd")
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
