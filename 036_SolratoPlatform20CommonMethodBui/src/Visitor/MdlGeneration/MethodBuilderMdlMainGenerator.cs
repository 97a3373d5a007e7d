/*
 * Supplies the fixed MAIN header and the per-cycle preamble and postamble for MethodBuilder MDL
 * programs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    public class MethodBuilderMdlMainGenerator : IMdlMainGenerator
    {
        public string CyclePostamble(CycleGenerationParameters parameters)
        {
            // An empty postamble makes GetCycleAprog skip the postamble entirely.
            return "";
        }

        public string CyclePreamble(CycleGenerationParameters parameters)
        {
            var builder = new StringBuilder();

            var assayStep = parameters.AssayStep;
            // The lock line is written only when the step is GxP-locked and the program is
            // generated in published mode.
            if (assayStep.IsGxPLocked && parameters.IsPublishedMode)
            {
                builder.AppendLine("CYCLEDATA IsLocked True");
            }
            builder.AppendLine("CYCLEDATA StepName \"" + assayStep.Name + "\"");
            builder.AppendLine("CYCLEDATA StepPurpose \"" + Enum.GetName(typeof (AssayStepType), assayStep.AssayStepType) + "\"");

            // Unused channel numbers are joined by commas; for example, unused channels 3 and 4
            // give CURVEDATA IsUsed False -c3,4.
            var unusedChannels = parameters.Method.ChannelSelections.Where(c => !c.IsChannelUsed);
            if (unusedChannels.Any())
            {
                builder.AppendLine("CURVEDATA IsUsed False -c" + string.Join(",", unusedChannels.Select(c => c.ChannelNumber)));
            }

            return builder.ToString();
        }

        public string MainHeader(Method method, bool isPublishedMode)
        {
            var sb = new StringBuilder();
            sb.AppendLine("!BufferSelection")
                .AppendLine("DETECTION 2-1")
                .AppendLine("RUNDATA ConcUnit " + CommandMdlGenerator.GetConcentrationUnitAsString(method.ConcentrationUnit))
                .AppendLine("RUNDATA RunningBuffer \"" + method.RunningBuffer + "\"")
                .AppendLine("FLOW 30")
                .AppendLine("ReadDip -rm \"Initial normalized reading\"")
                .AppendLine("ReadDip -rm -u \"Initial raw reading\"")
                .AppendLine();

            // With a fixed tray temperature it is set once here, and the per-step TempTray lines
            // in MdlGenerator are not written.
            if (method.TrayTemperatureFixed)
            {
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "TempTray {0} -g", method.TrayTemperature));
            }

            return sb.ToString();
        }
    }
}
