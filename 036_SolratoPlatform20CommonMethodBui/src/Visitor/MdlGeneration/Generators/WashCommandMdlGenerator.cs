/*
 * Writes the aprog for a wash command, using the configuration-based behaviour of
 * BasicMdlGenerator for anything not overridden here. UseRunningBuffer switches between a buffer
 * wash and a wash at a sample position. Only the sample-position form declares the %samplepos$id%
 * parameter and the Position, Solution and ControlType table columns.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class WashCommandMdlGenerator : BasicMdlGenerator<WashCommand>
    {
        public WashCommandMdlGenerator(ICommandConfiguration<WashCommand> configuration)
            : base(configuration)
        {
        }

        public override void GenerateAprog(AprogGenerationParameters<WashCommand> args)
        {
            var aprog = args.AprogBuilder;
            var command = args.Command;

            // Flow setting does not stay from previous steps
            var useDefaultFlow =
                !args.Cycle.TakeWhile(baseCommand => !baseCommand.Equals(command)).Any(
                    baseCommand => baseCommand.CommandType != CommandType.Wait &&
                                   baseCommand.CommandType != CommandType.Wash);
            
            // The two wash rows get opposite UseValues flags based on UseRunningBuffer. The FLOW
            // row's flag follows useDefaultFlow.
            aprog.NewRow($"!Wash command: {command.Id}").Complete().
                NewRow("FLOW").Data(command.FlowRate).UseValues(useDefaultFlow).Complete().
                NewRow("WashPosWithBuffer ").UseValues(command.UseRunningBuffer).Complete().
                NewRow("WashPos").Data(new MdlParameter($"%samplepos$id%")).UseValues(!command.UseRunningBuffer);
        }

        /// <summary>
        /// The sample-position placeholder is declared only when not using running buffer, matching
        /// the WashPos row that references it.
        /// </summary>
        public override MdlParameterList GetParameterList(WashCommand command)
        {
            var parameters = new MdlParameterList(command);

            if (!command.UseRunningBuffer)
            {
                parameters.Add("%samplepos$id%");
            }

            return parameters;
        }

        /// <summary>
        /// A running-buffer wash needs no position, so it returns no headers. Otherwise there are
        /// three columns.
        /// </summary>
        public override List<DefinePositionsTableHeader> GetPositionTableHeaders(WashCommand command)
        {
            var list = new List<DefinePositionsTableHeader>();

            if (command.UseRunningBuffer)
            {
                return list;
            }

            list.Add(new DefinePositionsTableHeader("Position"));
            list.Add(new DefinePositionsTableHeader("Solution"));
            list.Add(new DefinePositionsTableHeader("ControlType"));

            return list;
        }
    }
}
