/*
 * Produces the MDL output for an ABA command: the aprog rows that run the injection, the
 * define-positions tables for its injection and flanking-injection rows, and the values of its MDL
 * parameters. The constructor builds two table generators and a parameter value generator once and
 * keeps them, and the public methods reuse them on every call. The injection table takes default
 * cell values under the generic header list. The flanking table uses a custom value generator
 * under three fixed headers. Parameter values are worked out for the generic parameter list, with
 * expressions for dissociation time and predip position read from the cycle's rows.
 */
using System.Collections.Generic;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    public class AbaCommandMdlGenerator : ICommandMdlGenerator<AbaCommand>
    {
        private CommandPositionTableGenerator<AbaCommand> InjectTableGenerator { get; }
        private CommandPositionTableGenerator<AbaCommand> FlankingInjectTableGenerator { get; }
        private ParameterValueGenerators<AbaCommand> ParameterValueProgenitor { get; }

        public AbaCommandMdlGenerator(ICommandVolumeCalculator<AbaCommand> configuration)
        {
            // Cell values for the flanking table: any column without its own generator gets an
            // empty cell that is locked only when the run is GxP locked.
            var valueTableGenerator = new DefaultDefinePositionsTableGenerator<AbaCommand>(
                (variable, args) => {
                    return DefinePositionTableValue.NullValue(args.IsGxPLocked);
                });
            // The flanking table takes the channel's solution when the channel is used, and the
            // used buffer otherwise. The cell stays locked unless the flanking solution is
            // variable.
            valueTableGenerator.AddGenerator("Solution",
                    args => {
                        return DefinePositionTableValue.NullableStringValue(args.Channel.IsChannelUsed
                        ? args.Channel.SolutionName
                            : args.UsedBuffer,
                            args.IsGxPLocked ||
                            !args.Command.IsSolutionFlankingVariable);
                    });
            // Concentration, molecular weight and dilution cells start empty; each one is locked
            // when GxP locked or when the matching command value is not marked variable.
            valueTableGenerator.AddGenerator("Conc",
                    args =>
                    {
                        return DefinePositionTableValue.NullValue(args.IsGxPLocked || !args.Command.IsConcentrationVariable);
                    });
            valueTableGenerator.AddGenerator("MW",
                args =>
                {
                    return DefinePositionTableValue.NullValue(args.IsGxPLocked || !args.Command.IsMolecularWeightVariable);
                });
            valueTableGenerator.AddGenerator("Dilution",
                args =>
                {
                    return DefinePositionTableValue.NullValue(args.IsGxPLocked || !args.Command.IsDilutionVariable);
                });

            // Only rows of type Injection reach this table, with default cell values, so flanking
            // rows never mix into it.
            InjectTableGenerator = new CommandPositionTableGenerator<AbaCommand>(
                new DefaultDefinePositionsTableGenerator<AbaCommand>(),
                r => r.PositionRowType == PositionRowType.Injection);

            // Only FlankingInjection rows reach this table, and its cells come from the custom
            // value generator built above.
            FlankingInjectTableGenerator = new CommandPositionTableGenerator<AbaCommand>(
                valueTableGenerator,
                r => r.PositionRowType == PositionRowType.FlankingInjection);

            // Expressions registered here supply the value for each named parameter; dissociation
            // time is read from the first flanking-injection row of the cycle.
            ParameterValueProgenitor = new DefaultParameterValueGenerators<AbaCommand>(configuration);
            ParameterValueProgenitor.AddExpression("%disstime$id%", args => args.CycleData
                .GetFirstRowOfType(PositionRowType.FlankingInjection).DissociationTime);
            // With a predip position the parameter names the first Predip row's position;
            // otherwise it falls back to the first flanking-injection row's position.
            ParameterValueProgenitor.AddExpression("%predippos$id%",
                args => args.Command.UsePredipPosition
                    ? CommandMdlGenerator.MdlName(
                        args.CycleData.GetPositionForFirstRowOfType(PositionRowType.Predip))
                    : CommandMdlGenerator.MdlName(
                        args.CycleData.GetPositionForFirstRowOfType(PositionRowType.FlankingInjection)));
        }

        /// <summary>
        /// Rows are written in a fixed order: a comment row with the command id, then FLOW,
        /// FLOWPATH, SHOWCOMMANDNAME, the INJECTIONDATA rows, two INJECTTYPE ABA rows, the
        /// ABAInjection row and HIDECOMMANDNAME.
        /// </summary>
        public void GenerateAprog(AprogGenerationParameters<AbaCommand> args)
        {
            var  progBuilder = args.AprogBuilder;
            var abaCommand = args.Command;
            progBuilder
                .NewRow("!ABA command: " + abaCommand.Id).Complete()
                    .NewRow("FLOW").Data(abaCommand.FlowRate, new MdlParameter("%flow$id%"), abaCommand.IsFlowRateVariable).Complete()
                    .NewRow("FLOWPATH").Data(abaCommand.CurrentFlowCellSelectionToString);
            progBuilder.NewRow("SHOWCOMMANDNAME").Data(abaCommand.Id);
            // Flanking contact time is tagged -i1, while the main contact time and the
            // dissociation time are tagged -i2.
            progBuilder.NewRow("INJECTIONDATA").Data("ContactTime").Data(abaCommand.FlankingContactTime, new MdlParameter("%flankingcontacttime$id%"), abaCommand.IsFlankingContactTimeVariable).Data("-i1").Complete()
                .NewRow("INJECTIONDATA").Data("ContactTime").Data(abaCommand.ContactTime, new MdlParameter("%contactTime$id%"), abaCommand.IsContactTimeVariable).Data("-i2").Complete()
                .NewRow("INJECTIONDATA").Data("DissTime").Data(abaCommand.DissociationTime, new MdlParameter("%disstime$id%"), abaCommand.IsDissociationTimeVariable).Data("-i2");
            // The concentration unit row is written only when units are given; only the first unit
            // is used, with " -i2" appended inside the same data string.
            if (args.ConcentrationUnits != null)
            {
                progBuilder.NewRow("INJECTIONDATA").Data("ConcUnit").Data(args.ConcentrationUnits[0] + " -i2");
            }
            progBuilder.NewRow("INJECTTYPE").Data("ABA").Complete()
                .NewRow("INJECTTYPE").Data("ABA");
            // Argument order is flanking contact time, predip position, flanking sample position,
            // sample position, volume, flow rate and dissociation time; the $id placeholders line
            // up with the names in GetParameterValues.
            progBuilder.NewRow("ABAInjection").Data(abaCommand.FlankingContactTime, new MdlParameter("%flankingcontacttime$id%"), abaCommand.IsFlankingContactTimeVariable)
                .Data(new MdlParameter("%predippos$id%")).Data(new MdlParameter("%sampleposflanking$id%")).Data(new MdlParameter("%samplepos$id%"))
                .Data(new MdlParameter("%vol$id%")).Data(abaCommand.FlowRate, new MdlParameter("%flow$id%"), abaCommand.IsFlowRateVariable)
                .Data(abaCommand.DissociationTime, new MdlParameter("%disstime$id%"), abaCommand.IsDissociationTimeVariable);
            progBuilder.NewRow("HIDECOMMANDNAME");
        }

        /// <summary>
        /// The injection table is emitted first and the flanking table second, both into the same
        /// positionsBuilder; only the injection headers depend on the command.
        /// </summary>
        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<AbaCommand> args,
            MethodMdlDefinePositionHandler positionsBuilder)
        {
            List<DefinePositionsTableHeader> injectHeaders = GetPositionTableHeaders(args.Command);
            InjectTableGenerator.Generate(args, positionsBuilder, injectHeaders);
            List<DefinePositionsTableHeader> flankingInjectHeaders = GetFlankingPositionTableHeaders();
            FlankingInjectTableGenerator.Generate(args, positionsBuilder, flankingInjectHeaders);
        }

        public MdlParameterList GetParameterList(AbaCommand command)
        {
            return CommandMdlGenerator.GetGenericParameterList(command);
        }

        /// <summary>
        /// Values are requested for exactly the generic parameter list of the command.
        /// </summary>
        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<AbaCommand> args)
        {
            return ParameterValueProgenitor.GetValuesForParameterList(args, GetParameterList(args.Command));
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(AbaCommand command)
        {
            return CommandMdlGenerator.GenericPositionTableHeaderList(command);
        }

        /// <summary>
        /// Static, so the one-needle generator emits the same flanking header set.
        /// </summary>
        public static List<DefinePositionsTableHeader> GetFlankingPositionTableHeaders()
        {
            return new List<DefinePositionsTableHeader>
            {
                new DefinePositionsTableHeader("Position"),
                new DefinePositionsTableHeader("Solution"),
                new DefinePositionsTableHeader("ControlType"),
            };
        }
    }
}
