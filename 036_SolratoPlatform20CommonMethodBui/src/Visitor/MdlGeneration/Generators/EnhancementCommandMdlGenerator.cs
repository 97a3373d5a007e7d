/*
 * Writes the program rows for an enhancement injection. It sets flow and flow path, records the
 * contact time, declares the Enhancement inject type and calls Enhancement with the position,
 * volume and flow parameters. The flow rate and contact time are each passed with both their
 * literal value and their parameter, together with their variability flag.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class EnhancementCommandMdlGenerator : BasicMdlGenerator<EnhancementCommand>
    {
        public EnhancementCommandMdlGenerator(ICommandConfiguration<EnhancementCommand> configuration) : base(configuration)
        {
        }

        public override void GenerateAprog(AprogGenerationParameters<EnhancementCommand> args)
        {
            var command = args.Command;
            var aprog = args.AprogBuilder;
            aprog
                .NewRow("!Enhancement command: " + command.Id)
                .Complete()
                .NewRow("FLOW")
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .Complete()
                .NewRow("FLOWPATH")
                .Data(command.CurrentFlowCellSelectionToString);

            aprog
                .NewRow("INJECTIONDATA")
                .Data("ContactTime")
                .Data(command.ContactTime, new MdlParameter("%contactTime$id%"), command.IsContactTimeVariable)
                .Complete()
                .NewRow("INJECTTYPE").Data("Enhancement");

            // Predip, sample and volume are emitted only as parameter placeholders. Flow is passed
            // as both value and parameter, matching the FLOW row above.
            aprog
                .NewRow("Enhancement")
                .Data(new MdlParameter("%predippos$id%"))
                .Data(new MdlParameter("%samplepos$id%"))
                .Data(new MdlParameter("%vol$id%"))
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable);
        }
    }
}
