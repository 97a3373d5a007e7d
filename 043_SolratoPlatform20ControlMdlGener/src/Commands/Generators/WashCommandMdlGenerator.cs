/*
 * Writes the MDL program lines for a wash command, together with its parameters and position-table
 * columns. The running-buffer setting decides most of the output. With running buffer, only the
 * buffer wash row applies and there is no sample-position parameter or column. Without it, the
 * WashPos row, the %samplepos$id% parameter and the Position/Solution/ControlType columns are all
 * produced. During an interactive run, INJECTIONDATA rows describing the solution come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using DefinePositionsTableHeader = Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable.DefinePositionsTableHeader;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    public class WashCommandMdlGenerator : BasicMdlGenerator<WashCommand>
    {
        public WashCommandMdlGenerator(ICommandVolumeCalculator<WashCommand> configuration) : base(configuration)
        {
        }

        public override void GenerateAprog(AprogGenerationParameters<WashCommand> args)
        {
            var builder = args.AprogBuilder;
            var command = args.Command;
            // True when any command before this one in the cycle has a non-Default type. In that
            // case the FLOW row's value is not applied.
            var runningBufferVariableDefined = args.Cycle.TakeWhile(baseCommand => !baseCommand.Equals(command))
                                                   .Any(baseCommand => baseCommand.CommandType != CommandType.Default);

            // Injection data is only written for interactive runs that do not wash with running
            // buffer.
            if (args.InteractiveRunParameters != null)
            {
                if (!command.UseRunningBuffer)
                {
                    GenerateInteractiveRunInjectionData(args, command, builder);
                }
            }

            // Each UseValues call gets the condition for its row. The buffer wash row goes with
            // running buffer, and the WashPos row with a sample position.
            builder
                .NewRow("!Wash command: " + command.Id).Complete()
                .NewRow("FLOW").Data(command.FlowRate).UseValues(!runningBufferVariableDefined).Complete()
                .NewRow("WashPosWithBuffer ").UseValues(command.UseRunningBuffer).Complete()
                .NewRow("WashPos").Data(new MdlParameter("%samplepos$id%"), args.InteractiveRunParameters?.HotelPosition)
                .UseValues(!command.UseRunningBuffer);
        }

        private static void GenerateInteractiveRunInjectionData(
            AprogGenerationParameters<WashCommand> args, WashCommand command,
            AprogBuilder aprogBuilder)
        {
            // A variable solution gives one row per channel, tagged with -c and the channel
            // number. Only used channels with a non-empty solution name get their values applied.
            // A fixed solution gives a single row with the command's solution name.
            if (command.IsSolutionVariable)
            {
                foreach (var channelCycleData in args.InteractiveRunParameters.CommandChannelCycleDataList)
                {
                    aprogBuilder
                        .NewRow("INJECTIONDATA")
                        .Data("Solution").Data($"\"{channelCycleData.SolutionName}\" -c{channelCycleData.ChannelNumber}")
                        .UseValues(channelCycleData.IsChannelUsed && !String.IsNullOrEmpty(channelCycleData.SolutionName));
                }
            }
            else
            {
                aprogBuilder.NewRow("INJECTIONDATA")
                            .Data("Solution").Data($"\"{args.Command.SolutionName}\"")
                            .UseValues(!String.IsNullOrEmpty(args.Command.SolutionName));
            }
        }

        /// <summary>
        /// Declares %samplepos$id% under the same condition as the WashPos row in GenerateAprog, so
        /// the two must change together.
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
        /// These three names match the generators registered in
        /// DefaultDefinePositionsTableGenerator. With running buffer the list is empty, so no
        /// columns are added.
        /// </summary>
        public override List<DefinePositionsTableHeader> GetPositionTableHeaders(WashCommand command)
        {
            var headers = new List<DefinePositionsTableHeader>();
            if (command.UseRunningBuffer)
            {
                return headers;
            }

            headers.Add(new DefinePositionsTableHeader("Position"));
            headers.Add(new DefinePositionsTableHeader("Solution"));
            headers.Add(new DefinePositionsTableHeader("ControlType"));

            return headers;
        }
    }
}
