/*
 * Writes the MDL program lines for a wait command: a comment row with the id, an optional FLOW
 * row, the flow-cell path, and a blocking wait. The wait time is either a fixed value or the
 * %waittime$id% parameter. The command adds no position-table columns, and its parameter values
 * carry only the command id.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    public class WaitCommandMdlGenerator : ICommandMdlGenerator<WaitCommand>
    {
        public void GenerateAprog(AprogGenerationParameters<WaitCommand> args)
        {
            AprogBuilder aprogBuilder = args.AprogBuilder;
            WaitCommand command = args.Command;
            aprogBuilder.NewRow("!Wait command: " + command.Id);

            if (command.IsFlowRateEnabled)
            {
                // An enabled flow rate is always written as given, whatever the earlier commands
                // are.
                aprogBuilder.NewRow("FLOW").Data(command.FlowRate);
            }
            else
            {
                // Looks only at the commands before this one in the cycle, stopping at the first
                // command equal to it. If any of them has a non-Default type, no FLOW row is
                // written. Otherwise a FLOW of 10 is set.
                bool flowRateIdle = args.Cycle.TakeWhile(baseCommand => !baseCommand.Equals(command))
                    .Any(baseCommand => baseCommand.CommandType != CommandType.Default);

                if (!flowRateIdle)
                {
                    aprogBuilder.NewRow("FLOW").Data(10);
                }
            }

            aprogBuilder
                .NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString).Complete()
                .NewRow("Wait -b").Data(command.WaitTime, new MdlParameter("%waittime$id%"), command.IsWaitTimeVariable);
        }

        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<WaitCommand> args,
            MethodMdlDefinePositionHandler positionsBuilder)
        {
        }

        public MdlParameterList GetParameterList(WaitCommand command)
        {
            MdlParameterList list = new MdlParameterList(command);
            if (command.IsWaitTimeVariable)
            {
                // The wait time becomes a named parameter only when it is variable; the "Wait -b"
                // row then uses it in place of the fixed value.
                list.Add("%waittime$id%");
            }

            return list;
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<WaitCommand> args)
        {
            return new MdlParametersValues(args.Command.Id);
        }

        public System.Collections.Generic.List<DefinePositionsTableHeader> GetPositionTableHeaders(WaitCommand command)
        {
            return new System.Collections.Generic.List<DefinePositionsTableHeader>();
        }
    }
}
