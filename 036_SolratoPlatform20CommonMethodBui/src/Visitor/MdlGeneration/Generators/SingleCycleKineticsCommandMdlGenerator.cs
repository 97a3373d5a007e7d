/*
 * Turns a single cycle kinetics command into MDL output: aprog script rows, a declared parameter
 * list, the values for those parameters taken from the cycle's position rows, and a
 * define-positions table. Each part loops over inject numbers from 1 to ConcentrationsPerCycle.
 * Placeholders such as %flow$id% or the per-inject position parameters have to match across
 * GetParameterList, GenerateAprog/BuildInjectCall and GetParameterValues. For this reason the
 * optional parameters are declared, referenced and filled under the same variability flags. The
 * constructor builds the table column generators once and keeps them for
 * GenerateDefinePositionsTable.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class SingleCycleKineticsCommandMdlGenerator : ICommandMdlGenerator<SingleCycleKineticsCommand>
    {
        /// <summary>
        /// The constructor builds the column-value generators once. Every call to
        /// GenerateDefinePositionsTable reuses them.
        /// </summary>
        public SingleCycleKineticsCommandMdlGenerator()
        {
            // Any column without a specific generator gets a null value, locked only when GxP
            // locking is on. Custom variables are handled by the default generator.
            var generator = new PositionTableValueGenerator<SingleCycleKineticsCommand>(
                        new DefaultStandardGenerator<SingleCycleKineticsCommand>(
                            (header, args) => DefinePositionTableValue.NullValue(args.IsGxPLocked)),
                        DefaultDefinePositionsTableGenerator<SingleCycleKineticsCommand>.DefaultCustomVariableGenerator);

            // The Position column shows the channel's solution position in MDL form and is never
            // locked.
            generator.AddGenerator("Position",
                       new ValueGenerator<SingleCycleKineticsCommand>((args) =>
                                                         new DefinePositionTableValue(
                                                             CommandMdlGenerator.MdlName(args.Channel.SolutionPosition), false)));
            // A used channel shows the solution name of the matching channel number on the first
            // row with InjectNumber 1. An unused channel shows the used buffer. LINQ First throws
            // if no such row or channel exists.
            generator.AddGenerator("Solution",
                       new ValueGenerator<SingleCycleKineticsCommand>((args) =>
                            DefinePositionTableValue.NullableStringValue(
                                args.Channel.IsChannelUsed
                                ? args.CycleData.PositionRows.First(r => r.InjectNumber == 1).Channels.First(c => c.ChannelNumber == args.Channel.ChannelNumber).SolutionName
                                : args.UsedBuffer, args.IsGxPLocked || !args.Command.IsSolutionVariable)));
            // MW follows the same lookup as Solution, but gives null for an unused channel and is
            // locked by the molecular-weight flag.
            generator.AddGenerator("MW",
                       new ValueGenerator<SingleCycleKineticsCommand>((args) =>
                                                         new DefinePositionTableValue(
                                                             args.Channel.IsChannelUsed
                                                                 ? args.CycleData.PositionRows.First(r => r.InjectNumber == 1).Channels.First(c => c.ChannelNumber == args.Channel.ChannelNumber).MolecularWeight
                                                                 : (double?)null, args.IsGxPLocked || !args.Command.IsMolecularWeightVariable)));
            // ControlType depends on the channel and the row type. It is locked by the same flags
            // as the Solution column.
            generator.AddGenerator("ControlType",
                       new ValueGenerator<SingleCycleKineticsCommand>((args) =>
                                                         new DefinePositionTableValue(
                                                             args.Control.ControlType(args.Channel, args.Row.PositionRowType).ToString(), args.IsGxPLocked || !args.Command.IsSolutionVariable)));
            // Like the other columns, this one is locked when the concentration is fixed.
            generator.AddGenerator("Conc",
                       new ValueGenerator<SingleCycleKineticsCommand>((args) =>
                                                         new DefinePositionTableValue(
                                                             args.Channel.IsChannelUsed
                                                                 ? (double?)args.Channel.Concentration
                                                                 : (double?)null, args.IsGxPLocked || !args.Command.IsConcentrationVariable)));
            // Only Sample rows become rows of the table.
            PositionTableGenerator =
                new CommandPositionTableGenerator<SingleCycleKineticsCommand>(generator, (r) => r.PositionRowType == PositionRowType.Sample);
        }

        private CommandPositionTableGenerator<SingleCycleKineticsCommand> PositionTableGenerator { get; }

        /// <summary>
        /// Writes the header and the flow rows, then every INJECTTYPE row, then the injection data
        /// and the inject call for each inject in order.
        /// </summary>
        public void GenerateAprog(AprogGenerationParameters<SingleCycleKineticsCommand> args)
        {
            var aprog = args.AprogBuilder;
            var command = args.Command;

            aprog.NewRow($"!Single cycle kinetics command: {command.Id}").Complete().
                  NewRow("FLOW").
                  Data(command.FlowRate, new MdlParameter($"%flow$id%"), command.IsFlowRateVariable).Complete().
                  NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString);
            // With ConcentrationsPerCycle = 3, three INJECTTYPE rows are written before any
            // injection data. With 0, neither loop writes anything.
            for (var i = 1; i <= command.ConcentrationsPerCycle; i++)
            {
                aprog.NewRow("INJECTTYPE").Data("SingleCycleKinetics");
            }

            // Each inject repeats the same contact-time and dissociation-time placeholders, so
            // every inject shares one value for each.
            for (var injectNumber = 1; injectNumber <= command.ConcentrationsPerCycle; injectNumber++)
            {
                aprog.NewRow("INJECTIONDATA").Data("ContactTime").
                      Data(command.ContactTime, new MdlParameter($"%contactTime$id%"), command.IsContactTimeVariable).Complete().
                      NewRow("INJECTIONDATA").Data("DissTime").
                      Data(command.DissociationTime, new MdlParameter($"%disstime$id%"), command.IsDissociationTimeVariable);
                // The inject call is built by a separate builder and added as one finished row of
                // text.
                aprog.NewRow(BuildInjectCall(command, injectNumber));
            }
        }

        /// <summary>
        /// Position parameters are declared in pairs for each inject. Volume is always declared,
        /// while flow, contact time and dissociation time are declared only when variable, matching
        /// where GenerateAprog uses them as parameters.
        /// </summary>
        public MdlParameterList GetParameterList(SingleCycleKineticsCommand command)
        {
            var parameters = new MdlParameterList(command);

            for (var injectNumber = 1; injectNumber <= command.ConcentrationsPerCycle; injectNumber++)
            {
                parameters.Add(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber));
                parameters.Add(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber));
            }

            parameters.Add("%vol$id%");
            if (command.IsFlowRateVariable)
            {
                parameters.Add("%flow$id%");
            }
            if (command.IsContactTimeVariable)
            {
                parameters.Add("%contactTime$id%");
            }
            if (command.IsDissociationTimeVariable)
            {
                parameters.Add("%disstime$id%");
            }

            return parameters;
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<SingleCycleKineticsCommand> args)
        {
            var command = args.Command;
            var cycleData = args.CycleData;

            var eMdlParametersValues = new MdlParametersValues(command.Id);

            for (var injectNumber = 1; injectNumber <= command.ConcentrationsPerCycle; injectNumber++)
            {
                // With a predip position, the predip parameter takes the first predip row of this
                // inject. Without one, it takes the first sample row, so both parameters resolve
                // to the same position.
                if (command.UsePredipPosition)
                {
                    eMdlParametersValues.Add(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber),
                        CommandMdlGenerator.MdlName(
                            cycleData.GetFirstRowOfInjectAndType(injectNumber, PositionRowType.Predip)
                                .Channels[0]
                                .SolutionPosition));
                }
                else
                {
                    eMdlParametersValues.Add(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber),
                        CommandMdlGenerator.MdlName(
                            cycleData.GetFirstRowOfInjectAndType(injectNumber, PositionRowType.Sample)
                                .Channels[0]
                                .SolutionPosition));
                }

                // Takes the first sample row of the inject, skipping any predip row.
                eMdlParametersValues.Add(
                    MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber),
                    CommandMdlGenerator.MdlName(
                        cycleData.GetFirstRowOfInjectAndType(injectNumber, PositionRowType.Sample).Channels[0]
                            .SolutionPosition));
            }

            // Contact time and flow for the volume are read from the first sample row of inject 1.
            // One volume string therefore serves every inject.
            var contactTime = command.IsContactTimeVariable
                ? cycleData.GetFirstRowOfInjectAndType(1, PositionRowType.Sample).ContactTime
                : command.ContactTime;
            var flowRate = command.IsFlowRateVariable
                ? cycleData.GetFirstRowOfInjectAndType(1, PositionRowType.Sample).FlowRate
                : command.FlowRate;
            var volumeString = BaseCommand.CalculateVolumeAsInvariantString(contactTime, flowRate);
            eMdlParametersValues.Add("%vol$id%", volumeString);

            // These values are added under the same flags that declared them in GetParameterList,
            // so every declared placeholder receives a value.
            if (command.IsFlowRateVariable)
            {
                eMdlParametersValues.Add("%flow$id%",
                    cycleData.GetFirstRowOfInjectAndType(1, PositionRowType.Sample).FlowRate);
            }

            if (command.IsDissociationTimeVariable)
            {
                eMdlParametersValues.Add("%disstime$id%",
                    cycleData.GetFirstRowOfInjectAndType(1, PositionRowType.Sample).DissociationTime);
            }

            if (command.IsContactTimeVariable)
            {
                eMdlParametersValues.Add("%contactTime$id%",
                    cycleData.GetFirstRowOfInjectAndType(1, PositionRowType.Sample).ContactTime);
            }

            return eMdlParametersValues;
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(SingleCycleKineticsCommand command)
        {
            return CommandMdlGenerator.GenericPositionTableHeaderList(command);
        }

        /// <summary>
        /// The headers come from the generic list, so the columns filled by the constructor's
        /// generators depend on that list.
        /// </summary>
        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<SingleCycleKineticsCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
            PositionTableGenerator.Generate(args, positionsBuilder, GetPositionTableHeaders(args.Command));
        }

        /// <summary>
        /// Inject 1 writes FirstSeqKInject, which also carries volume, flow, dissociation time and
        /// the total concentration count. The last inject writes LastSeqKInject, and any inject in
        /// between writes SeqKInject. With 3 concentrations, the order is First (1), Seq (2), Last
        /// (3). With 1 concentration, only the first branch runs because it is tested first.
        /// </summary>
        private static string BuildInjectCall(SingleCycleKineticsCommand command, int injectNumber)
        {
            var aprog = new AprogBuilder(command.Id);

            if (injectNumber == 1)
            {
                aprog.NewRow("FirstSeqKInject").
                      Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber))).
                      Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber))).
                      Data(new MdlParameter($"%vol$id%")).
                      Data(command.FlowRate, new MdlParameter($"%flow$id%"), command.IsFlowRateVariable).
                      Data(command.DissociationTime, new MdlParameter($"%disstime$id%"), command.IsDissociationTimeVariable).
                      Data(command.ConcentrationsPerCycle).Complete()
                     .NewRow("\n");
            }
            else if (injectNumber == command.ConcentrationsPerCycle)
            {
                aprog.NewRow("LastSeqKInject").
                      Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber))).
                      Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber))).
                      Data(injectNumber.ToString(CultureInfo.InvariantCulture)).Complete()
                     .NewRow("\n");
            }
            else
            {
                aprog.NewRow("SeqKInject").
                      Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultiplePredipPosition(injectNumber))).
                      Data(new MdlParameter(MethodMdlHandlerCommands.ParameterMultipleSamplePosition(injectNumber))).
                      Data(injectNumber.ToString(CultureInfo.InvariantCulture)).Complete()
                     .NewRow("\n");
            }

            // Returns the text of this builder, which GenerateAprog adds to the main aprog.
            return aprog.FetchResultAsString();
        }
    }
}
