/*
 * Generates MDL for an ABA command whose injection row passes separate flanking volumes for before
 * and after the sample, each computed from a time and the flow rate. The constructor sets up the
 * same two table generators and base parameter expressions as AbaCommandMdlGenerator, plus two
 * volume expressions. GetParameterList adds the two volume names so that GetParameterValues
 * requests values for them. GenerateAprog then uses them in the injection row and picks a
 * buffer-wash row name when PreWash is set. The flanking table borrows its headers from
 * AbaCommandMdlGenerator.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
using Solrato.Platform20.Control.VolumeCalculations.Calculators;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    public class AbaOneNeedleCommandMdlGenerator : ICommandMdlGenerator<AbaCommand>
    {
        private CommandPositionTableGenerator<AbaCommand> InjectTableGenerator { get; }
        private CommandPositionTableGenerator<AbaCommand> FlankingInjectTableGenerator { get; }
        private ParameterValueGenerators<AbaCommand> ParameterValueProgenitor { get; }

        public AbaOneNeedleCommandMdlGenerator(ICommandVolumeCalculator<AbaCommand> configuration)
        {
            // Columns without their own generator get an empty cell, locked only when GxP locked.
            var valueTableGenerator = new DefaultDefinePositionsTableGenerator<AbaCommand>(
                (variable, args) => {
                    return DefinePositionTableValue.NullValue(args.IsGxPLocked);
                });
            // The Solution cell holds the channel's solution when the channel is used and the used
            // buffer otherwise. It is locked when GxP locked or when the flanking solution is not
            // variable.
            valueTableGenerator.AddGenerator("Solution",
                    args => {
                        return DefinePositionTableValue.NullableStringValue(args.Channel.IsChannelUsed
                        ? args.Channel.SolutionName
                            : args.UsedBuffer,
                            args.IsGxPLocked ||
                            !args.Command.IsSolutionFlankingVariable);
                    });
            // Each of these cells is empty and is locked when GxP locked or when its command value
            // is not variable.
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

            // The injection table filters to Injection rows, and the flanking table to
            // FlankingInjection rows.
            InjectTableGenerator = new CommandPositionTableGenerator<AbaCommand>(
                new DefaultDefinePositionsTableGenerator<AbaCommand>(),
                r => r.PositionRowType == PositionRowType.Injection);

            FlankingInjectTableGenerator = new CommandPositionTableGenerator<AbaCommand>(
                valueTableGenerator,
                r => r.PositionRowType == PositionRowType.FlankingInjection);

            // The two volume expressions below add A1 and A2 volumes on top of the dissociation
            // time and predip position expressions.
            ParameterValueProgenitor = new DefaultParameterValueGenerators<AbaCommand>(configuration);
            ParameterValueProgenitor.AddExpression("%disstime$id%", args => args.CycleData
                .GetFirstRowOfType(PositionRowType.FlankingInjection).DissociationTime);
            ParameterValueProgenitor.AddExpression("%predippos$id%",
                args => args.Command.UsePredipPosition
                    ? CommandMdlGenerator.MdlName(
                        args.CycleData.GetPositionForFirstRowOfType(PositionRowType.Predip))
                    : CommandMdlGenerator.MdlName(
                        args.CycleData.GetPositionForFirstRowOfType(PositionRowType.FlankingInjection)));
            ParameterValueProgenitor.AddExpression("%volflankingA1$id%",
                args => GetFlankingA1Volume(args.Command, args.CycleData));
            ParameterValueProgenitor.AddExpression("%volflankingA2$id%",
                args => GetFlankingA2Volume(args.Command, args.CycleData));
        }

        /// <summary>
        /// Volume of flanking solution after the sample, from dissociation time and flow rate. Each
        /// input comes from the cycle when it is marked variable and from the command otherwise.
        /// For example, if dissociation time is variable and the first flanking row holds 180 while
        /// the command holds 120, then 180 is used.
        /// </summary>
        private static string GetFlankingA2Volume(BaseCommand command, CommandCycleData commandCycleData)
        {
            int disstime = command.IsDissociationTimeVariable
                ? commandCycleData.GetFirstRowOfType(PositionRowType.FlankingInjection).DissociationTime
                : command.DissociationTime;
            // A variable flow rate is read from the first Injection row, not from a flanking row.
            int flowrate = command.IsFlowRateVariable
                ? commandCycleData.GetFirstRowOfType(PositionRowType.Injection).FlowRate
                : command.FlowRate;

            return BasicVolumeCalculations.CalculateVolumeAsInvariantString(disstime, flowrate);
        }

        /// <summary>
        /// Volume of flanking solution before the sample, from the flanking contact time and flow
        /// rate. The contact time comes from the first FlankingInjection row when variable, and
        /// from the command otherwise.
        /// </summary>
        private static string GetFlankingA1Volume(BaseCommand command, CommandCycleData commandCycleData)
        {
            int contacttime = command.IsFlankingContactTimeVariable
                ? commandCycleData.GetFirstRowOfType(PositionRowType.FlankingInjection).ContactTime
                : command.FlankingContactTime;
            int flowrate = command.IsFlowRateVariable
                ? commandCycleData.GetFirstRowOfType(PositionRowType.Injection).FlowRate
                : command.FlowRate;

            return BasicVolumeCalculations.CalculateVolumeAsInvariantString(contacttime, flowrate);
        }

        public void GenerateAprog(AprogGenerationParameters<AbaCommand> args)
        {
            var progBuilder = args.AprogBuilder;
            var abaCommand = args.Command;
            progBuilder.NewRow("!ABA command: " + abaCommand.Id).Complete().NewRow("FLOW")
                .Data(abaCommand.FlowRate, new MdlParameter("%flow$id%"), abaCommand.IsFlowRateVariable).Complete()
                .NewRow("FLOWPATH").Data(abaCommand.CurrentFlowCellSelectionToString);
            progBuilder.NewRow("SHOWCOMMANDNAME").Data(abaCommand.Id);
            progBuilder.NewRow("INJECTIONDATA")
                .Data("ContactTime")
                .Data(
                    abaCommand.FlankingContactTime, new MdlParameter("%flankingcontacttime$id%"),
                    abaCommand.IsFlankingContactTimeVariable)
                .Data("-i1").Complete()
                .NewRow("INJECTIONDATA")
                .Data("ContactTime")
                .Data(
                    abaCommand.ContactTime, new MdlParameter("%contactTime$id%"), abaCommand.IsContactTimeVariable)
                .Data("-i2").Complete()
                .NewRow("INJECTIONDATA")
                .Data("DissTime")
                .Data(
                    abaCommand.DissociationTime, new MdlParameter("%disstime$id%"),
                    abaCommand.IsDissociationTimeVariable)
                .Data("-i2");
            // Only the first concentration unit is written, and only when units are given.
            if (args.ConcentrationUnits != null)
            {
                progBuilder.NewRow("INJECTIONDATA").Data("ConcUnit").Data(args.ConcentrationUnits[0] + " -i2");
            }
            progBuilder.NewRow("INJECTTYPE").Data("ABA").Complete().NewRow("INJECTTYPE").Data("ABA");
            // PreWash selects the buffer-wash row name. Arguments are predip position, flanking
            // position, A1 volume, sample position, sample volume, A2 volume and flow rate.
            // Flanking contact time and dissociation time are not passed as times here; they enter
            // only through the two volumes.
            progBuilder.NewRow(abaCommand.PreWash ? "ABAInjectionWithBufferWash" : "ABAInjection")
                .Data(new MdlParameter("%predippos$id%"))
                .Data(new MdlParameter("%sampleposflanking$id%"))
                .Data(new MdlParameter("%volflankingA1$id%"))
                .Data(new MdlParameter("%samplepos$id%"))
                .Data(new MdlParameter("%vol$id%"))
                .Data(new MdlParameter("%volflankingA2$id%"))
                .Data(abaCommand.FlowRate, new MdlParameter("%flow$id%"), abaCommand.IsFlowRateVariable);
            progBuilder.NewRow("HIDECOMMANDNAME");
        }

        /// <summary>
        /// Starts from the generic list and appends the two flanking volume names, so their
        /// expressions are asked for values too.
        /// </summary>
        public MdlParameterList GetParameterList(AbaCommand command)
        {
            var parameterList = CommandMdlGenerator.GetGenericParameterList(command);
            parameterList.Add("%volflankingA1$id%");
            parameterList.Add("%volflankingA2$id%");
            return parameterList;
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<AbaCommand> args)
        {
            return ParameterValueProgenitor.GetValuesForParameterList(args, GetParameterList(args.Command));
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(AbaCommand command)
        {
            return CommandMdlGenerator.GenericPositionTableHeaderList(command);
        }

        /// <summary>
        /// The injection table goes first and the flanking table second, into the same builder.
        /// </summary>
        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<AbaCommand> args,
            MethodMdlDefinePositionHandler positionsBuilder)
        {
            var injectHeaders = GetPositionTableHeaders(args.Command);
            InjectTableGenerator.Generate(args, positionsBuilder, injectHeaders);
            List<DefinePositionsTableHeader> flankingInjectHeaders = AbaCommandMdlGenerator.GetFlankingPositionTableHeaders();
            FlankingInjectTableGenerator.Generate(args, positionsBuilder, flankingInjectHeaders);
        }
    }
}
