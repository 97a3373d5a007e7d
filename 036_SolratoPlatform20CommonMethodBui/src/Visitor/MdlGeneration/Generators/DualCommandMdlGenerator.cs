/*
 * Writes the instrument program rows for a dual injection, which pairs a part-A injection with a
 * second one. The dual generator emits both injections' contact times, the dissociation time and a
 * single DUALInjection call. Its part-A parameters are built with the DualPartACommand's Id. The
 * separate generator for the part-A command writes no rows of its own.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class DualCommandMdlGenerator : BasicMdlGenerator<DualCommand>
    {
        public DualCommandMdlGenerator(ICommandConfiguration<DualCommand> configuration)
            : base(configuration)
        {
        }

        /// <summary>
        /// Rows are appended to the shared builder from args in a fixed order: a comment row, flow
        /// settings, injection data, inject types, then the DUALInjection call that consumes the
        /// values set up before it.
        /// </summary>
        public override void GenerateAprog(AprogGenerationParameters<DualCommand> args)
        {
            var aprog = args.AprogBuilder;
            var command = args.Command;

            aprog
                .NewRow("!Dual command: " + command.Id)
                .Complete()
                .NewRow("FLOW")
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .Complete()
                .NewRow("FLOWPATH")
                .Data(command.CurrentFlowCellSelectionToString);

            // The first contact time is tied to the part-A command's Id and tagged -i1. The second
            // contact time and the dissociation time use this command's own parameters and are
            // tagged -i2.
            aprog.NewRow("INJECTIONDATA")
                .Data("ContactTime")
                .Data(command.ContactTimeA, new MdlParameter("%contactTime$id%", command.DualPartACommand.Id), command.IsContactTimeAVariable)
                .Data("-i1")
                .Complete()
                .NewRow("INJECTIONDATA")
                .Data("ContactTime")
                .Data(command.ContactTimeB, new MdlParameter("%contactTime$id%"), command.IsContactTimeBVariable)
                .Data("-i2")
                .Complete()
                .NewRow("INJECTIONDATA")
                .Data("DissTime")
                .Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable)
                .Data("-i2");

            aprog.NewRow("INJECTTYPE").Data("DUAL")
                .Complete()
                .NewRow("INJECTTYPE").Data("DUAL");

            // The argument order is part A's predip, sample and volume positions, then this
            // command's three, then flow rate and dissociation time. These positions are written
            // only as parameters, so their values must come from the parameter values supplied for
            // each command.
            aprog.NewRow("DUALInjection")
                .Data(new MdlParameter("%predippos$id%", command.DualPartACommand.Id))
                .Data(new MdlParameter("%samplepos$id%", command.DualPartACommand.Id))
                .Data(new MdlParameter("%vol$id%", command.DualPartACommand.Id))
                .Data(new MdlParameter("%predippos$id%"))
                .Data(new MdlParameter("%samplepos$id%"))
                .Data(new MdlParameter("%vol$id%"))
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable);
        }
    }

    public class DualPartACommandMdlGenerator : BasicMdlGenerator<DualPartACommand>
    {
        public DualPartACommandMdlGenerator(ICommandConfiguration<DualPartACommand> configuration)
            : base(configuration)
        {

        }

        /// <summary>
        /// Intentionally empty, because the DualCommand generator already emits part A's rows
        /// through parameters built with its Id.
        /// </summary>
        public override void GenerateAprog(AprogGenerationParameters<DualPartACommand> args)
        { }
    }
}
