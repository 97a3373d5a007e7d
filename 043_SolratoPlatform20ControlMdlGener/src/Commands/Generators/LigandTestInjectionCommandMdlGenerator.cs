/*
 * Produces the MDL for a ligand test injection command. GenerateAprog writes the flow, flow path,
 * optional mix, injection data and sample rows to the aprog builder, and those rows refer to
 * placeholder parameters. GetParameterList names the same placeholders, and GetParameterValues
 * fills them through the default value generators using that list. Mix parameters are listed only
 * when IsMix, which is also the only case that writes the TTMix row. The define-positions table
 * keeps only injection rows and uses the generic header list.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
using Solrato.Platform20.Common.MethodBuilderModel;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    /// <summary>
    /// Writes a ligand test injection; when surface wash is on, the wash injection of the surface
    /// wash child (which writes no rows itself) follows, using the child's parameters.
    /// </summary>
    public class LigandTestInjectionCommandMdlGenerator : ICommandMdlGenerator<LigandTestInjectCommand>
    {
        public LigandTestInjectionCommandMdlGenerator(ICommandVolumeCalculator<LigandTestInjectCommand> configuration)
        {
            // The volume calculator passed in is used only by the parameter value generators.
            ParameterValuesProgenitor = new DefaultParameterValueGenerators<LigandTestInjectCommand>(configuration);
            // The row filter keeps only rows whose PositionRowType is Injection when the
            // define-positions table is built.
            PositionTableGenerator = new CommandPositionTableGenerator<LigandTestInjectCommand>(new DefaultDefinePositionsTableGenerator<LigandTestInjectCommand>(),
                r => r.PositionRowType == PositionRowType.Injection);
        }

        private ParameterValueGenerators<LigandTestInjectCommand> ParameterValuesProgenitor { get; }

        private CommandPositionTableGenerator<LigandTestInjectCommand> PositionTableGenerator { get; }

        public void GenerateAprog(AprogGenerationParameters<LigandTestInjectCommand> args)
        {
            var builder = args.AprogBuilder;
            var command = args.Command;
            builder.NewRow("FLOW").Data(command.FlowRate).Complete()
                .NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString).Complete();

            // The placeholders in this row are the ones GetParameterList adds under IsMix, so both
            // conditions must stay in step. The last value is 100 minus MixFraction; for example,
            // a MixFraction of 30 writes 70.
            if (command.IsMix)
            {
                builder.NewRow("TTMix")
                    .Data(new MdlParameter("%predippos$id%"))
                    .Data(new MdlParameter("%samplepos$id%"))
                    .Data(new MdlParameter("%predipmixwithpos$id%"))
                    .Data(new MdlParameter("%posmixwith$id%"))
                    .Data(new MdlParameter("%posmix$id%"))
                    .Data(new MdlParameter("%volmix$id%"))
                    .Data(100 - command.MixFraction)
                    .Complete();
            }

            // With mixing, both position fields of the SampleLowConsumption row point at the mixed
            // position %posmix$id%. Without mixing they point at the predip and sample positions.
            // The row ends with the flow rate and the dissociation time.
            builder.NewRow("INJECTIONDATA").Data("ContactTime").Data(command.ContactTime).Complete()
                .NewRow("INJECTTYPE").Data("TEST").Complete()
                .NewRow("*0 SampleLowConsumption")
                .Data(new MdlParameter(command.IsMix ? "%posmix$id%" : "%predippos$id%"))
                .Data(new MdlParameter(command.IsMix ? "%posmix$id%" : "%samplepos$id%"))
                .Data(new MdlParameter("%vol$id%"))
                .Data(command.FlowRate)
                .Data(command.DissociationTime)
                .Complete();
            builder.Row("");

            // Reads ChildCommands[0], so UseSurfaceWash needs at least one child command. The
            // placeholders carry the child's Id, so they resolve to the child's values, and the
            // row passes 0 where the main injection passes DissociationTime.
            if (command.UseSurfaceWash)
            {
                var wash = command.ChildCommands[0];
                builder.NewRow("*0 SampleLowConsumption")
                    .Data(new MdlParameter("%predippos$id%", wash.Id))
                    .Data(new MdlParameter("%samplepos$id%", wash.Id))
                    .Data(new MdlParameter("%vol$id%", wash.Id))
                    .Data(wash.FlowRate)
                    .Data(0)
                    .Complete();
                builder.Row("");
            }
        }

        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<LigandTestInjectCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
            PositionTableGenerator.Generate(args, positionsBuilder, GetPositionTableHeaders(args.Command));
        }

        public MdlParameterList GetParameterList(LigandTestInjectCommand command)
        {
            var parameterList = new MdlParameterList(command)
                .Add("%predippos$id%").Add("%samplepos$id%").Add("%vol$id%");
            // The mix placeholders are appended after the three base ones, so a non-mix command
            // lists three parameters and a mix command lists seven.
            if (command.IsMix)
            {
                parameterList.Add("%predipmixwithpos$id%").Add("%posmixwith$id%").Add("%posmix$id%").Add("%volmix$id%");
            }

            return parameterList;
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<LigandTestInjectCommand> args)
        {
            // Values are generated for the list GetParameterList builds for this command, so the
            // mix parameters get values only when IsMix is set.
            return ParameterValuesProgenitor.GetValuesForParameterList(args, GetParameterList(args.Command));
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(LigandTestInjectCommand command)
        {
            return CommandMdlGenerator.GenericPositionTableHeaderList(command);
        }
    }
}
