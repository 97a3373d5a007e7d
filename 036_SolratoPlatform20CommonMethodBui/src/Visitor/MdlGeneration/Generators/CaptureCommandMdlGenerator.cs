/*
 * Writes the aprog rows for a capture command: a flow header, one contact-time injection record,
 * and a Capture row of predip position, sample position, volume and flow. No mixing or
 * dissociation time is written.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class CaptureCommandMdlGenerator : BasicMdlGenerator<CaptureCommand>
    {

        public CaptureCommandMdlGenerator(ICommandConfiguration<CaptureCommand> configuration) : base(configuration)
        {

        }
        // Aprog generation:
        public override void GenerateAprog(AprogGenerationParameters<CaptureCommand> args)
        {
            AprogBuilder Out = args.AprogBuilder;
            CaptureCommand command = args.Command;

            Out.NewRow("!Capture command: " + command.Id).Complete()
                .NewRow("FLOW").Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable).Complete()
                .NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString);

            // Only a contact time is recorded, with no dissociation time.
            Out.NewRow("INJECTIONDATA").Data("ContactTime").Data(command.ContactTime, new MdlParameter("%contactTime$id%"), command.IsContactTimeVariable).Complete()
                .NewRow("INJECTTYPE").Data("Capture").Complete()
                .NewRow("!Capture injection");

            // The flow rate appears both here and in the FLOW row, with the same parameter and
            // variable flag.
            Out.NewRow("Capture")
                .Data(new MdlParameter("%predippos$id%"))
                .Data(new MdlParameter("%samplepos$id%"))
                .Data(new MdlParameter("%vol$id%"))
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable);
        }
    }
}
