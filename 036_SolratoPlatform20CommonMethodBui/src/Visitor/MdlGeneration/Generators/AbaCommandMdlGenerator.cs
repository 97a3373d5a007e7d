/*
 * Writes the MDL output for an ABA command: two define-positions tables, a set of parameter values
 * and the aprog rows. The constructor builds the table generators and the parameter-value
 * generators once, and the public methods reuse them for each call. The inject table and the
 * flanking table are filled by separate generators. Each one keeps only the cycle rows of its own
 * row type, and both write into the same positions builder. GetParameterValues evaluates the
 * generic parameter list against the configured generators plus two ABA-specific expressions.
 */
using System.Collections.Generic;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class AbaCommandMdlGenerator : ICommandMdlGenerator<AbaCommand>
    {
        public AbaCommandMdlGenerator(ICommandConfiguration<AbaCommand> configuration)
        {

            // The flanking table generator is seeded with a custom-variable generator that yields
            // a null value locked only by the GxP flag. Named column generators for Solution,
            // Conc, MW and Dilution are then added to it.
            DefaultDefinePositionsTableGenerator<AbaCommand> commandPositionTableGenerator = new DefaultDefinePositionsTableGenerator<AbaCommand>(new CustomVariableGenerator<AbaCommand>((variable, args) => DefinePositionTableValue.NullValue(args.IsGxPLocked)));
            // A used channel supplies its solution name, and an unused one falls back to the
            // buffer. The lock follows the flanking solution being variable.
            commandPositionTableGenerator.AddGenerator("Solution", args => DefinePositionTableValue.NullableStringValue(args.Channel.IsChannelUsed ? args.Channel.SolutionName: args.UsedBuffer, args.IsGxPLocked || !args.Command.IsSolutionFlankingVariable));
            // A column is locked when the method is GxP-locked or the matching command property is
            // not variable. For example, IsGxPLocked false with IsConcentrationVariable true gives
            // lock false, so the column stays editable. Any non-variable property is locked
            // whatever the GxP flag is.
            commandPositionTableGenerator.AddGenerator("Conc", args => DefinePositionTableValue.NullValue(args.IsGxPLocked || !args.Command.IsConcentrationVariable));
            commandPositionTableGenerator.AddGenerator("MW", args => DefinePositionTableValue.NullValue(args.IsGxPLocked || !args.Command.IsMolecularWeightVariable));
            commandPositionTableGenerator.AddGenerator("Dilution", args => DefinePositionTableValue.NullValue(args.IsGxPLocked || !args.Command.IsDilutionVariable));

            // The inject table uses a plain default generator with no extra columns and keeps only
            // Inject rows.
            InjectTableGenerator = new CommandPositionTableGenerator<AbaCommand>(new DefaultDefinePositionsTableGenerator<AbaCommand>(), r => r.PositionRowType == Positioning.PositionRowType.Inject);
            // Only InjectABAFlanking rows reach the flanking table, which uses the generator with
            // the custom Solution, Conc, MW and Dilution columns.
            FlankingInjectTableGenerator = new CommandPositionTableGenerator<AbaCommand>(commandPositionTableGenerator, r => r.PositionRowType == Positioning.PositionRowType.InjectABAFlanking);
 
            // Starts from the generators built from the configuration, then layers the two ABA
            // expressions on top.
            ParameterValueProgenitor = new DefaultParameterValueGenerators<AbaCommand>(configuration);
            // Add command specific row values here:
            ParameterValueProgenitor.AddExpression("%disstime$id%", args => args.CycleData.GetFirstRowOfType(Positioning.PositionRowType.InjectABAFlanking).DissociationTime);
            // The dissociation time comes from the first flanking row in the cycle data, not from
            // the command. The predip position is the first UpMix row's position when
            // UsePredipPosition is set; otherwise it is the first flanking row's position. In both
            // cases it is converted to its MDL name.
            ParameterValueProgenitor.AddExpression("%predippos$id%", args => args.Command.UsePredipPosition ? CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(Positioning.PositionRowType.UpMix)) : CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(Positioning.PositionRowType.InjectABAFlanking)));
        }

        private CommandPositionTableGenerator<AbaCommand> InjectTableGenerator { get; }
        private CommandPositionTableGenerator<AbaCommand> FlankingInjectTableGenerator { get; }

        // Parameter values
        private ParameterValueGenerators<AbaCommand> ParameterValueProgenitor { get; }

        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<AbaCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
            // The inject table uses the command-dependent generic headers.
            List<DefinePositionsTableHeader> injectTableHeaders = GetPositionTableHeaders(args.Command);
            InjectTableGenerator.Generate(args, positionsBuilder, injectTableHeaders);

            // The flanking table always uses the fixed three headers below, whatever the command.
            List<DefinePositionsTableHeader> flankingTableHeaders = GetFlankingPositionTableHeaders();
            FlankingInjectTableGenerator.Generate(args, positionsBuilder, flankingTableHeaders);
        }

        public MdlParameterList GetParameterList(AbaCommand command)
        {
            // ABA adds no parameters of its own to the generic list.
            return CommandMdlGenerator.GetGenericParameterList(command);
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<AbaCommand> args)
        {
            // Builds the list from GetParameterList, so the values line up with the parameters
            // this generator reports.
            return ParameterValueProgenitor.GetValuesForParameterList(args, GetParameterList(args.Command));
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(AbaCommand command)
        {
            return CommandMdlGenerator.GenericPositionTableHeaderList(command);
        }

        public static List<DefinePositionsTableHeader> GetFlankingPositionTableHeaders()
        {
            // The order here is the column order of the flanking table: Position, Solution,
            // ControlType.
            return new List<DefinePositionsTableHeader>
            {
                new DefinePositionsTableHeader("Position"),
                new DefinePositionsTableHeader("Solution"),
                new DefinePositionsTableHeader("ControlType")
            };
        }

        // Aprog generation:
        public void GenerateAprog(AprogGenerationParameters<AbaCommand> args)
        {
            AprogBuilder Out = args.AprogBuilder;
            AbaCommand command = args.Command;

            // Each Data call that takes a value, a placeholder and a flag gets the literal command
            // value, its %...$id% parameter and whether that property is variable.
            Out.NewRow("!" + "ABA" + " command: " + command.Id).Complete()
                .NewRow("FLOW").Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable).Complete()
                .NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString);

            // The flanking contact time is tagged -i1. The main contact time and the dissociation
            // time are tagged -i2, so each INJECTIONDATA row belongs to one of the two injections.
            Out.NewRow("INJECTIONDATA").Data("ContactTime").Data(command.FlankingContactTime, new MdlParameter("%flankingcontacttime$id%"), command.IsFlankingContactTimeVariable).Data("-i1").Complete()
                .NewRow("INJECTIONDATA").Data("ContactTime").Data(command.ContactTime, new MdlParameter("%contactTime$id%"), command.IsContactTimeVariable).Data("-i2").Complete()
                .NewRow("INJECTIONDATA").Data("DissTime").Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable).Data("-i2");
            
            // One INJECTTYPE row is written per injection, matching the -i1 and -i2 data above.
            Out.NewRow("INJECTTYPE").Data("ABA").Complete()
                .NewRow("INJECTTYPE").Data("ABA");

            // The argument order is flanking contact time, predip position, flanking sample
            // position, sample position, volume, flow, dissociation time. Only %disstime$id% and
            // %predippos$id% get expressions in this class.
            Out.NewRow("ABAInjection")
                .Data(command.FlankingContactTime, new MdlParameter("%flankingcontacttime$id%"), command.IsFlankingContactTimeVariable)
                .Data(new MdlParameter("%predippos$id%"))
                .Data(new MdlParameter("%sampleposflanking$id%"))
                .Data(new MdlParameter("%samplepos$id%"))
                .Data(new MdlParameter("%vol$id%"))
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable);
        }
    }
}
