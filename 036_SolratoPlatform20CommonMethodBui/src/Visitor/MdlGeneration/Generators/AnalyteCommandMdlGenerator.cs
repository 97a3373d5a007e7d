/*
 * Writes the aprog rows for analyte-type commands under a configurable MDL command name; the
 * position table and parameter handling come from BasicMdlGenerator. The command name is used both
 * in the header comment row and in the INJECTTYPE row. The output is a flow header, an optional
 * mix step, injection data, and then one block for each of three injection types. Each block is
 * tied by UseValues to whether the command's InjectionType matches it.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class AnalyteCommandMdlGenerator<TCommand> : BasicMdlGenerator<TCommand> where TCommand : AnalyteCommand
    {
        /// <summary>
        /// Used in the header comment row and in the INJECTTYPE row.
        /// </summary>
        private readonly string _commandMdlName;

        public AnalyteCommandMdlGenerator(ICommandConfiguration<TCommand> configuration, string commandMdlName) : base(configuration)
        {
            _commandMdlName = commandMdlName;
        }

        // Aprog generation:
        public override void GenerateAprog(AprogGenerationParameters<TCommand> args)
        {
            var Out = args.AprogBuilder;
            TCommand command = args.Command;

            Out.NewRow("!" + _commandMdlName + " command: " + command.Id).Complete()
                .NewRow("FLOW").Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable).Complete()
                .NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString);

            // The mix fraction is written as its complement: a MixFraction of 30 gives 70. The
            // TTMix row passes IsMix to UseValues. The TTMixWait row passes both
            // IsStabilizationPeriod and IsMix.
            Out.NewRow("TTMix")
                .Data(new MdlParameter("%predippos$id%"))
                .Data(new MdlParameter("%samplepos$id%"))
                .Data(new MdlParameter("%predipmixwithpos$id%"))
                .Data(new MdlParameter("%posmixwith$id%"))
                .Data(new MdlParameter("%posmix$id%"))
                .Data(new MdlParameter("%volmix$id%"))
                .Data(100 - command.MixFraction, new MdlParameter("%mixfraction$id%"), command.IsMixFractionVariable)
                .UseValues(command.IsMix)
                .Complete()
                .NewRow("TTMixWait")
                .Data(command.StabilizationPeriod)
                .UseValues(command.IsStabilizationPeriod)
                .UseValues(command.IsMix);

            // Unlike ABA, these rows carry no injection tag.
            Out.NewRow("INJECTIONDATA").Data("ContactTime").Data(command.ContactTime, new MdlParameter("%contactTime$id%"), command.IsContactTimeVariable).Complete()
                .NewRow("INJECTIONDATA").Data("DissTime").Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable);

            Out.NewRow("INJECTTYPE").Data(_commandMdlName);

            // Each of these three blocks passes one InjectionType comparison to UseValues. An
            // injection type that matches none of them leaves all three unflagged.
            Out.NewRow("!High Performance").UseValues(command.InjectionType == InjectionType.HighPerformance).Complete()
                .NewRow("SampleHighPerformance")
                .Data(new MdlParameter("%predippos$id%"), new MdlParameter("%posmix$id%"), command.IsMix)
                .Data(new MdlParameter("%samplepos$id%"), new MdlParameter("%posmix$id%"), command.IsMix)
                .Data(new MdlParameter("%vol$id%"))
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable)
                .UseValues(command.InjectionType == InjectionType.HighPerformance);

            Out.NewRow("!Low Sample Consumption").UseValues(command.InjectionType == InjectionType.LowSampleConsumption).Complete()
                .NewRow("SampleLowConsumption")
                .Data(new MdlParameter("%predippos$id%"), new MdlParameter("%posmix$id%"), command.IsMix)
                .Data(new MdlParameter("%samplepos$id%"), new MdlParameter("%posmix$id%"), command.IsMix)
                .Data(new MdlParameter("%vol$id%"))
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable)
                .UseValues(command.InjectionType == InjectionType.LowSampleConsumption);

            // The clean screen injection takes no predip position, so it has no mix alternative.
            Out.NewRow("!Clean screen").UseValues(command.InjectionType == InjectionType.CleanScreen).Complete()
                .NewRow("CleanScreenInjection")
                .Data(new MdlParameter("%samplepos$id%"))
                .Data(new MdlParameter("%vol$id%"))
                .Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
                .Data(command.DissociationTime, new MdlParameter("%disstime$id%"), command.IsDissociationTimeVariable)
                .UseValues(command.InjectionType == InjectionType.CleanScreen);
        }

    }
}
