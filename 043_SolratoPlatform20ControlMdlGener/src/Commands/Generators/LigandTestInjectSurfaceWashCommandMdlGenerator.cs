/*
 * Produces the method-description output for a ligand test inject surface wash command: it adds no
 * aprog rows, and it declares three placeholder parameters only when surface wash is switched on.
 * The constructor builds two helpers. One is a default value generator over the volume calculator,
 * and the other is a position table generator limited to wash rows. GetParameterValues and
 * GenerateDefinePositionsTable hand their work to these helpers, and they rebuild the parameter
 * list and headers from the command on each call.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
using Solrato.Platform20.Control.VolumeCalculations;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    public class LigandTestInjectSurfaceWashCommandMdlGenerator : ICommandMdlGenerator<LigandTestInjectSurfaceWashCommand>
    {
        public LigandTestInjectSurfaceWashCommandMdlGenerator(ICommandVolumeCalculator<LigandTestInjectSurfaceWashCommand> configuration)
        {
            // Values for the placeholders from GetParameterList are computed by the default
            // generators, which draw on the supplied volume calculator.
            ParameterValuesProgenitor = new DefaultParameterValueGenerators<LigandTestInjectSurfaceWashCommand>(configuration);
            // The row filter keeps only rows whose type is Wash, so the positions table gets wash
            // positions and nothing else.
            PositionTableGenerator = new CommandPositionTableGenerator<LigandTestInjectSurfaceWashCommand>(
                new DefaultDefinePositionsTableGenerator<LigandTestInjectSurfaceWashCommand>(),
                r => r.PositionRowType == Platform20.Common.Positioning.PositionRowType.Wash);
        }

        private ParameterValueGenerators<LigandTestInjectSurfaceWashCommand> ParameterValuesProgenitor { get; }

        private CommandPositionTableGenerator<LigandTestInjectSurfaceWashCommand> PositionTableGenerator { get; }

        /// <summary>
        /// Adds no aprog rows, so this command's output comes only from its parameters and its
        /// positions table.
        /// </summary>
        public void GenerateAprog(AprogGenerationParameters<LigandTestInjectSurfaceWashCommand> args)
        {
        }

        public MdlParameterList GetParameterList(LigandTestInjectSurfaceWashCommand command)
        {
            var mdlParameterList = new MdlParameterList(command);
            // When UseSurfaceWash is false, no placeholders are added here, so GetParameterValues
            // has none of these three to fill.
            if (command.UseSurfaceWash)
            {
                mdlParameterList.Add("%predippos$id%");
                mdlParameterList.Add("%samplepos$id%");
                mdlParameterList.Add("%vol$id%");
            }

            return mdlParameterList;
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<LigandTestInjectSurfaceWashCommand> args)
        {
            // The list is rebuilt from the command on each call, so the values always follow the
            // current UseSurfaceWash setting.
            return ParameterValuesProgenitor.GetValuesForParameterList(args, GetParameterList(args.Command));
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(LigandTestInjectSurfaceWashCommand command)
        {
            return CommandMdlGenerator.GenericPositionTableHeaderList(command);
        }

        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<LigandTestInjectSurfaceWashCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
            // The headers are the shared generic set rather than a set specific to this command.
            PositionTableGenerator.Generate(args, positionsBuilder, GetPositionTableHeaders(args.Command));
        }
    }
}
