/*
 * Supplies the fixed mdl text around immobilization cycles. The header names the running buffer
 * and sets the tray temperature when it is fixed. The preamble labels each cycle, marks unused
 * channels and takes a baseline reading, and the postamble takes an immobilized reading. Each part
 * is built line by line and returned as a string for the caller to place.
 */
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    public class ImmobilizationMdlMainGenerator : IMdlMainGenerator
    {
        #region Public Methods
        /// <summary>
        /// The preamble for each cycle
        /// </summary>
        public string CyclePreamble(CycleGenerationParameters parameters)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("CYCLEDATA StepName \"" + parameters.AssayStep.Name + "\"");
            stringBuilder.AppendLine("CYCLEDATA StepPurpose \"" + System.Enum.GetName(typeof(AssayStepType), parameters.AssayStep.AssayStepType) + "\"");
            // Unused channel numbers are joined into one line, so channels 3 and 4 give "CURVEDATA
            // IsUsed False -c3,4". When every channel is used, the line is left out.
            var unusedChannels = parameters.AssayStep.ChannelSelections.Where(c => !c.IsChannelUsed);
            if (unusedChannels.Any())
            {
                stringBuilder.AppendLine("CURVEDATA IsUsed False -c" + string.Join(",", unusedChannels.Select(c => c.ChannelNumber)));
            }
            stringBuilder.AppendLine("FLOW 10");
            stringBuilder.AppendLine("* WAIT 1 -b");
            stringBuilder.AppendLine("10 RPOINT Baseline -b");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The postamble for each cycle
        /// </summary>
        public string CyclePostamble(CycleGenerationParameters parameters)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("* WAIT 1 -b");
            stringBuilder.AppendLine("10 RPOINT Immobilized");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The header written once per mdl file.
        /// </summary>
        public string MainHeader(Method method, bool isPublishedMode)
        {
            // The running buffer name is placed between quotes exactly as stored.
            var stringBuilder = new StringBuilder()
            .AppendLine("!BufferSelection")
            .AppendLine("DETECTION 1,2")
            .AppendLine("RUNDATA RunningBuffer \"" + method.RunningBuffer + "\"")
            .AppendLine("FLOW 30")
            .AppendLine("ReadDip -rm \"Initial normalized reading\"")
            .AppendLine($"ReadDip -rm -u \"Initial raw reading\"")
            .AppendLine();

            if (method.TrayTemperatureFixed)
            {
                // The invariant culture keeps a period as the decimal separator, so 25.5 is
                // written as 25.5 under any system locale.
                stringBuilder.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "TempTray {0} -g", method.TrayTemperature));
            }

            return stringBuilder.ToString();
        }
        #endregion
    }
}
