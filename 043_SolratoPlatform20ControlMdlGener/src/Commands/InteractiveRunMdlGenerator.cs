/*
 * Builds the MDL for an interactive run as one analysis program definition followed by a MAIN
 * block that calls it. The program's mode lines come from the ModeSettings copy made in the
 * constructor. That copy must hold the DefaultModeRow key, and also the mode key for the method's
 * data collection rate, or the indexer throws KeyNotFoundException. GenerateMdl writes the program
 * before MAIN, and MAIN ends with an APROG call to "Analysis_1", the name the program defines.
 */
using Solrato.Platform20.Control.MdlGeneration.Commands;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Platform20.Common.MethodBuilderModel.Models;

    public class InteractiveRunMdlGenerator : IMdlGenerator
    {
        public InteractiveRunMdlGenerator(IReadOnlyDictionary<string, string> modeSettings)
        {
            // The settings are copied into a new dictionary, so later changes to the caller's
            // dictionary do not affect generation. A null argument throws ArgumentNullException.
            this.ModeSettings = modeSettings?.ToDictionary(s => s.Key, s => s.Value) ?? throw new ArgumentNullException(nameof(modeSettings));
        }

        public const string AprogKey = "AprogInteractiveRun";
        public const string DefaultInteractiveRunFlowRate = "30";
        public const string DefaultModeRowKey = "DefaultModeRow";
        public const string ModeOneHertzKey = "ModeOneHertz";
        public const string ModeTenHertzKey = "ModeTenHertz";
        public const string ModeFortyHertzKey = "ModeFortyHertz";

        public Dictionary<string, string> ModeSettings { get; }

        /// <summary>
        /// isPublishedMode is not read; the output depends only on the method and on ModeSettings.
        /// </summary>
        public string GenerateMdl(Method method, bool isPublishedMode)
        {
            var builder = new StringBuilder(10000);

            var cycleAprog = this.BuildCycleAprog(method.DataCollectionRate, method);
            builder.AppendLine(cycleAprog);

            var main = this.BuildMainMdl(method);
            builder.AppendLine(main);

            return builder.ToString();
        }

        public string BuildMainMdl(Method method)
        {
            var builder = new StringBuilder()
                .AppendLine("MAIN")
                .AppendLine("!BufferSelection")
                .AppendLine("RUNDATA RunningBuffer \"" + method.RunningBuffer + "\"")
                .AppendLine("FLOW 30")
                .AppendLine("CALLBACK Wait4Temp")
                .AppendLine("ReadDip -rm \"Initial normalized reading\"")
                .AppendLine("ReadDip -rm -u \"Initial raw reading\"")
                .AppendLine();

            // The DETECTION line is built from the method's reference and used flow cells, and it
            // comes after the initial readings.
            DetectionBuilder detection = new DetectionBuilder(method.ReferenceFlowCells, method.UseFlowCells, method.UseFlowCells);
            builder.AppendLine("DETECTION " + detection.BuildData().GenerateDetection());
            builder.AppendLine("APROG     \"Analysis_1\" \"Analysis 1\"");
            builder.AppendLine("END");

            return builder.ToString();
        }

        private string BuildCycleAprog(int dataCollectionRate, Method method)
        {
            var builder = new StringBuilder();

            builder.AppendLine("DEFINE APROG \"Analysis_1\"");
            builder.AppendLine("PARAM %stepName%");

            // The default mode row is always written. A rate-specific row follows only for rates
            // of 1, 10 or 40, so any other rate, such as 20, gets the default row alone.
            builder.AppendLine(this.ModeSettings[DefaultModeRowKey]);

            if (dataCollectionRate == 1)
            {
                builder.AppendLine(this.ModeSettings[ModeOneHertzKey]);
            }
            else if (dataCollectionRate == 10)
            {
                builder.AppendLine(this.ModeSettings[ModeTenHertzKey]);
            }
            else if (dataCollectionRate == 40)
            {
                builder.AppendLine(this.ModeSettings[ModeFortyHertzKey]);
            }

            builder.AppendLine("CYCLEDATA StepName %stepName%");
            // The step purpose is taken from the method's first assay step, so a method with no
            // assay steps makes First() throw InvalidOperationException.
            builder.AppendLine("CYCLEDATA StepPurpose \"" + Enum.GetName(typeof(AssayStepType), method.AssaySteps.First().AssayStepType) + "\"");

            // Added by request of core team to avoid erroneous runs that contain unused flow cells
            var unusedChannels = method.ChannelSelections.Where(c => !c.IsChannelUsed).ToList();
            if (unusedChannels.Any())
            {
                builder.AppendLine("CURVEDATA IsUsed False -c" + string.Join(",", unusedChannels.Select(c => c.ChannelNumber)));
            }

            builder.AppendLine("FLOW 30");
            
            builder.AppendLine("CALLBACK InteractiveRun");
            builder.AppendLine("END");

            return builder.ToString();
        }
    }
}
