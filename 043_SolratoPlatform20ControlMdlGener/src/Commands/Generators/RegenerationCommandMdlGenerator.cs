/*
 * Writes the aprog block for a regeneration command, using placeholders with no child id, unlike
 * the poly generator. The order is a header, flow, flow path, showing the name, contact time, and
 * the Regeneration inject type. Solution rows follow only in interactive runs. Then come both the
 * high-viscosity and the low-viscosity injection rows, and hiding the name comes last. The two
 * injection rows get opposite UseValues flags from IsHighViscosity, and they take the interactive
 * hotel position for predip, sample and volume, which is null when no interactive parameters are
 * given.
 */
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    public class RegenerationCommandMdlGenerator : BasicMdlGenerator<RegenerationCommand>
    {
        public RegenerationCommandMdlGenerator(ICommandVolumeCalculator<RegenerationCommand> configuration)
            : base(configuration)
        {
        }

        public override void GenerateAprog(AprogGenerationParameters<RegenerationCommand> args)
        {
            var command = args.Command;
            var builder = args.AprogBuilder;
            builder.NewRow("!Regeneration command: " + command.Id).Complete()
                .NewRow("FLOW").Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable).Complete()
                .NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString);

            builder.NewRow("SHOWCOMMANDNAME").Data(command.Id);

            builder.NewRow("INJECTIONDATA")
                .Data("ContactTime")
                .Data(command.ContactTime, new MdlParameter("%contactTime$id%"), command.IsContactTimeVariable)
                .Complete()
                .NewRow("INJECTTYPE").Data("Regeneration");

            // Solution rows appear only for interactive runs, and this null check is what guards
            // the helper's dereference of InteractiveRunParameters.
            if (args.InteractiveRunParameters != null)
            {
                GenerateInteractiveRunInjectionData(args, command, builder);
            }

            // The high-viscosity pair gets IsHighViscosity and the low-viscosity pair gets its
            // negation. The null-conditional operator passes null as the hotel position outside
            // interactive runs.
            builder.NewRow("!High Viscosity").UseValues(command.IsHighViscosity).Complete()
                .NewRow("RegenerationHighViscosity").Data(new MdlParameter("%predippos$id%"), args.InteractiveRunParameters?.HotelPosition)
                .Data(new MdlParameter("%samplepos$id%"), args.InteractiveRunParameters?.HotelPosition)
                .Data(new MdlParameter("%vol$id%"), args.Command, args.InteractiveRunParameters?.HotelPosition).Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .UseValues(command.IsHighViscosity);
            builder.NewRow("!Low Viscosity").UseValues(!command.IsHighViscosity).Complete()
                .NewRow("Regeneration").Data(new MdlParameter("%predippos$id%"), args.InteractiveRunParameters?.HotelPosition)
                .Data(new MdlParameter("%samplepos$id%"), args.InteractiveRunParameters?.HotelPosition)
                .Data(new MdlParameter("%vol$id%"), args.Command, args.InteractiveRunParameters?.HotelPosition).Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .UseValues(!command.IsHighViscosity);

            builder.NewRow("HIDECOMMANDNAME");
        }

        /// <summary>
        /// For a variable solution, writes one row for each channel cycle entry, for example
        /// "\"name\" -c2". Its UseValues is false when the channel is unused or the name is empty.
        /// Otherwise one row quotes the command's own solution name, and it is switched off when
        /// that name is empty.
        /// </summary>
        private static void GenerateInteractiveRunInjectionData(AprogGenerationParameters<RegenerationCommand> args, RegenerationCommand command, AprogBuilder aprogBuilder)
        {
            if (command.IsSolutionVariable)
            {
                foreach (var commandChannelCycleData in args.InteractiveRunParameters.CommandChannelCycleDataList)
                {
                    aprogBuilder.NewRow("INJECTIONDATA")
                        .Data("Solution").Data($"\"{commandChannelCycleData.SolutionName}\" -c{commandChannelCycleData.ChannelNumber}")
                        .UseValues(commandChannelCycleData.IsChannelUsed && !string.IsNullOrEmpty(commandChannelCycleData.SolutionName));
                }
            }
            else
            {
                aprogBuilder.NewRow("INJECTIONDATA")
                    .Data("Solution").Data($"\"{args.Command.SolutionName}\"")
                    .UseValues(!string.IsNullOrEmpty(args.Command.SolutionName));
            }
        }
    }
}
