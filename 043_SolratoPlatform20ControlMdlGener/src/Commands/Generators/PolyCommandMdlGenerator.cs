/*
 * Writes the aprog block for a poly command, a multi-part injection whose values for each part are
 * read from its child commands. Rows come in a fixed order: a comment header, flow and flow path,
 * showing the command name, a contact time for each part, and a dissociation time. After these
 * come optional concentration units, one POLY inject type for each part, and the combined
 * injection row, and the block closes by hiding the command name. The command declares no
 * parameters or position headers of its own. Its placeholders are bound to child ids, and the
 * flow, dissociation time and predip position are bound to the first child.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    public class PolyCommandMdlGenerator : BasicMdlGenerator<PolyCommand>
    {
        public PolyCommandMdlGenerator(ICommandVolumeCalculator<PolyCommand> configuration)
            : base(configuration)
        {
        }

        public override List<DefinePositionsTableHeader> GetPositionTableHeaders(PolyCommand command)
        {
            // An empty header list, so the poly command itself adds no positions-table columns.
            return new List<DefinePositionsTableHeader>();
        }

        public override MdlParameterList GetParameterList(PolyCommand command)
        {
            // No placeholders are added for the poly command itself, because every placeholder
            // written in GenerateAprog is bound to a child command's id.
            return new MdlParameterList(command);
        }

        public override void GenerateAprog(AprogGenerationParameters<PolyCommand> args)
        {
            var builder = args.AprogBuilder;
            var command = args.Command;

            builder.NewRow("!Poly command: " + command.Id).Complete()
                .NewRow("FLOW").Data(command.FlowRate, new MdlParameter("%flow$id%", command.ChildCommands[0].Id), command.IsFlowRateVariable).Complete()
                .NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString);

            builder.NewRow("SHOWCOMMANDNAME").Data(command.Id);

            // Gives one ContactTime row for each part, tagged -i1, -i2 and so on. For example, 3
            // parts give -i1 to -i3 from ChildCommands[0] to [2], so the command needs at least
            // NumberOfInjectionParts children.
            for (var i = 0; i < command.NumberOfInjectionParts; i++)
            {
                builder.NewRow("INJECTIONDATA")
                    .Data("ContactTime")
                    .Data(command.ChildCommands[i].ContactTime, new MdlParameter("%contactTime$id%", command.ChildCommands[i].Id), command.ChildCommands[i].IsContactTimeVariable)
                    .Data("-i" + (i + 1))
                    .Complete();
            }

            // The dissociation time is tagged with the last part's index, -i3 for three parts, yet
            // it is bound to the first child's id.
            builder.NewRow("INJECTIONDATA")
                .Data("DissTime")
                .Data(command.DissociationTime, new MdlParameter("%disstime$id%", command.ChildCommands[0].Id), command.IsDissociationTimeVariable)
                .Data("-i" + command.NumberOfInjectionParts)
                .Complete();

            // These rows are written only when units are supplied, and every part is labelled with
            // the first unit in the list.
            if (args.ConcentrationUnits != null)
            {
                for (var i = 0; i < command.NumberOfInjectionParts; i++)
                {
                    builder.NewRow("INJECTIONDATA")
                        .Data("ConcUnit")
                        .Data(args.ConcentrationUnits[0] + " -i" + (i + 1));
                }
            }

            // Counts from 1 to NumberOfInjectionParts inclusive, so it writes one POLY inject type
            // row for each part.
            for (var i = 1; i <= command.NumberOfInjectionParts; i++)
            {
                builder.NewRow("INJECTTYPE")
                    .Data("POLY")
                    .Complete();
            }

            // Data order is the first child's predip position, then a sample position and volume
            // pair for each part, then flow and dissociation time. For example, 3 parts give
            // predip, sp1, v1, sp2, v2, sp3, v3, flow, disstime, which is 9 values.
            var injectionRow = builder.NewRow(GetInjectionName(command.NumberOfInjectionParts));
            injectionRow.Data(new MdlParameter("%predippos$id%", command.ChildCommands[0].Id));
            for (var i = 0; i < command.NumberOfInjectionParts; i++)
            {
                injectionRow.Data(new MdlParameter("%samplepos$id%", command.ChildCommands[i].Id))
                    .Data(new MdlParameter("%vol$id%", command.ChildCommands[i].Id));
            }
            injectionRow.Data(command.FlowRate, new MdlParameter("%flow$id%", command.ChildCommands[0].Id), command.IsFlowRateVariable)
                .Data(command.DissociationTime, new MdlParameter("%disstime$id%", command.ChildCommands[0].Id), command.IsDissociationTimeVariable);

            builder.NewRow("HIDECOMMANDNAME");
        }

        /// <summary>
        /// Maps part counts 3, 4 and 5 to their row names. Any other count, such as 2 or 6, falls
        /// back to the three-part name.
        /// </summary>
        private static string GetInjectionName(int commandNumberOfInjectionParts)
        {
            switch (commandNumberOfInjectionParts)
            {
                case 3:
                    return "ABCInjection";
                case 4:
                    return "ABCDInjection";
                case 5:
                    return "ABCDEInjection";
            }

            return "ABCInjection";
        }
    }
}
