using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    /// <summary>
    /// Writes a regeneration injection in both its high- and low-viscosity forms and lets the
    /// IsHighViscosity flag decide which form is used.
    /// </summary>
    public class RegenerationCommandMdlGenerator : BasicMdlGenerator<RegenerationCommand>
    {
        public RegenerationCommandMdlGenerator(ICommandConfiguration<RegenerationCommand> configuration) : base(configuration)
        {
        }

        public override void GenerateAprog(AprogGenerationParameters<RegenerationCommand> args)
        {
            var command = args.Command;
            var aprog = args.AprogBuilder;

            aprog
                .NewRow("!Regeneration command: " + command.Id)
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
                .NewRow("INJECTTYPE").Data("Regeneration");

            // High Viscosity
            aprog.NewRow("!High Viscosity")
                .UseValues(command.IsHighViscosity)
                .Complete();

            // Both forms take the same placeholders, so the parameter list does not depend on
            // viscosity.
            aprog
                .NewRow("RegenerationHighViscosity")
                .Data(new MdlParameter("%predippos$id%"))
                .Data(new MdlParameter("%samplepos$id%"))
                .Data(new MdlParameter("%vol$id%"))
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .UseValues(command.IsHighViscosity);

            // Low Viscosity
            aprog.NewRow("!Low Viscosity")
                .UseValues(!command.IsHighViscosity)
                .Complete();
            aprog
                .NewRow("Regeneration")
                .Data(new MdlParameter("%predippos$id%"))
                .Data(new MdlParameter("%samplepos$id%"))
                .Data(new MdlParameter("%vol$id%"))
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .UseValues(!command.IsHighViscosity);
        }
    }
}
