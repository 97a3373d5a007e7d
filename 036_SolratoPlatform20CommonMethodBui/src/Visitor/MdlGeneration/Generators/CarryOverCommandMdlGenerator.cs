/*
 * Writes a carry-over command as one fixed run of rows. Flow rate and contact time are written as
 * plain values with no MDL parameter, so no variable flag applies to them. The parameter list is
 * built from the command itself rather than the generic list. The position headers are empty, so
 * the inherited table generation produces no columns.
 */
using System.Collections.Generic;

using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class CarryOverCommandMdlGenerator : BasicMdlGenerator<CarryOverCommand>
    {
        public CarryOverCommandMdlGenerator(ICommandConfiguration<CarryOverCommand> configuration) : base(configuration)
        {
        }

        // Aprog generation:
        public override void GenerateAprog(AprogGenerationParameters<CarryOverCommand> args)
        {
            AprogBuilder Out = args.AprogBuilder;
            CarryOverCommand command = args.Command;

            // Each Data call here gets only the value, with no %...$id% placeholder.
            Out.NewRow("!Carryover command command: " + command.Id).Complete()
                .NewRow("FLOW").Data(command.FlowRate).Complete()
                .NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString).Complete()
                .NewRow("INJECTIONDATA").Data("ContactTime").Data(command.ContactTime).Complete()
                .NewRow("INJECTTYPE").Data("CarryOverControl").Complete()
                .NewRow("!CarryOver injection").Complete()
                .NewRow("CarryOverInjection");
        }

        public override MdlParameterList GetParameterList(CarryOverCommand command)
        {
            // This list also drives GetParameterValues in the base class.
            return new MdlParameterList(command);
        }

        public override List<DefinePositionsTable.DefinePositionsTableHeader> GetPositionTableHeaders(CarryOverCommand command)
        {
            // A new empty list is returned on each call, and the base class passes it to the
            // position table generator.
            return new List<DefinePositionsTable.DefinePositionsTableHeader>();
        }
    }
}
