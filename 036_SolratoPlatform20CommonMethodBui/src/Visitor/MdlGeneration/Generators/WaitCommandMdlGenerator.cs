/*
 * Writes the aprog for a wait command. It adds a comment row, an optional FLOW row, the flow path,
 * and a background Wait with the wait time, which becomes a parameter when variable. Only the
 * wait-time placeholder is declared, this generator adds no parameter values, and the command has
 * no position table.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class WaitCommandMdlGenerator : ICommandMdlGenerator<WaitCommand>
    {
        public void GenerateAprog(AprogGenerationParameters<WaitCommand> args)
        {
            var aprog = args.AprogBuilder;
            var command = args.Command;

            aprog.NewRow($"!Wait command: {command.Id}");
            if (command.IsFlowRateEnabled)
            {
                aprog.NewRow("FLOW").Data(command.FlowRate);
            }
            else if (!args.Cycle.TakeWhile(baseCommand => !baseCommand.Equals(command)).Any(
                         baseCommand => baseCommand.CommandType != CommandType.Wait &&
                                        baseCommand.CommandType != CommandType.Wash))
            {
                // Flow setting does not stay from previous steps, add default flow rate
                aprog.NewRow("FLOW").Data(command._defaultFlowRate);
            }
            aprog.NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString).Complete().NewRow(
                $"Wait -b").Data(command.WaitTime, new MdlParameter("%waittime$id%"), command.IsWaitTimeVariable);
        }

        /// <summary>
        /// This method is left empty because wait commands have no position table.
        /// </summary>
        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<WaitCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
        }


        public MdlParameterList GetParameterList(WaitCommand command)
        {
            var parameters = new MdlParameterList(command);
            
            if (command.IsWaitTimeVariable)
            {
                parameters.Add("%waittime$id%");
            }
            
            return parameters;
        }

        /// <summary>
        /// Only an empty value set for the command id is returned, even when the wait time is
        /// variable.
        /// </summary>
        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<WaitCommand> args)
        {
            return new MdlParametersValues(args.Command.Id);
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(WaitCommand command)
        {
            return new List<DefinePositionsTableHeader>();
        }
    }
}
