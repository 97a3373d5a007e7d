/*
 * Produces the fixed text blocks around an immobilization run: a main header, a per-cycle preamble
 * and a per-cycle postamble. The preamble records the step name and purpose as CYCLEDATA, adds
 * aim-for data when the template holds a LigandAimForImmobilizationCommand, and marks unused
 * channels. It then sets the flow and takes a Baseline report point. The postamble waits and takes
 * an Immobilized report point.
 */
namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    using System;
    using System.Linq;
    using System.Text;
    using Platform20.Common.MethodBuilderModel.Models;
    using Platform20.Common.MethodBuilderModel.Models.Immobilization;

    public class ImmobilizationMdlMainGenerator : IMdlMainGenerator
    {
        public const string StepTypeKey = "StepType";
        public const string GuidingFlowCellKey = "GuidingFlowCell";
        public const string GuidingChannelKey = "GuidingChannel";
        public const string TargetLevelKey = "TargetFlowCell";

        public string CyclePreamble(CycleGenerationParameters parameters)
        {
            var builder = new StringBuilder();

            builder.AppendLine("CYCLEDATA StepName \"" + parameters.AssayStep.Name + "\"");
            builder.AppendLine("CYCLEDATA StepPurpose \"" + Enum.GetName(typeof(AssayStepType), parameters.AssayStep.AssayStepType) + "\"");

            // Only the first aim-for command in the template is written and any others are
            // ignored. Without one, the four aim-for lines are left out.
            var aimForCommand = parameters.CycleTemplate.CommandList.OfType<LigandAimForImmobilizationCommand>().FirstOrDefault();
            if (aimForCommand != null)
            {
                builder.AppendLine("CYCLEDATA StepType$ \"AimFor\"");
                builder.AppendLine("CYCLEDATA GuidingFlowCell# " + aimForCommand.FlowCell);
                builder.AppendLine("CYCLEDATA GuidingChannel# " + aimForCommand.Channel);
                builder.AppendLine("CYCLEDATA TargetFlowCell# " + aimForCommand.TargetLevel);
            }

            // Added by request of core team to avoid erroneous runs that contain unused flow cells
            var unusedChannels = parameters.AssayStep.ChannelSelections.Where(c => !c.IsChannelUsed);
            if (unusedChannels.Any())
            {
                // The numbers of all unused channels go on one line, comma-separated after -c. For
                // example, unused channels 3 and 4 give "CURVEDATA IsUsed False -c3,4".
                builder.AppendLine("CURVEDATA IsUsed False -c" + string.Join(",", unusedChannels.Select(c => c.ChannelNumber)));
            }

            builder.AppendLine("FLOW 10");
            builder.AppendLine("* WAIT 1 -b");
            builder.AppendLine("10 RPOINT Baseline -b");

            return builder.ToString();
        }

        public string CyclePostamble(CycleGenerationParameters parameters)
        {
            var builder = new StringBuilder();

            builder.AppendLine("* WAIT 1 -b");
            builder.AppendLine("10 RPOINT Immobilized");

            return builder.ToString();
        }

        /// <summary>
        /// The header depends only on the running buffer name; isPublishedMode is not read.
        /// </summary>
        public string MainHeader(Method method, bool isPublishedMode)
        {
            var builder = new StringBuilder();

            builder.AppendLine("!BufferSelection");
            builder.AppendLine("DETECTION 1,2");
            builder.AppendLine("RUNDATA RunningBuffer \"" + method.RunningBuffer + "\"");
            builder.AppendLine("FLOW 30");
            builder.AppendLine();

            return builder.ToString();
        }
    }
}
