/*
 * Applies run-mode options to the RunContext and data processor during compilation and emits no
 * instrument text. The options set sensorgram suppression, strict sequential AProg mode, timing,
 * filtering, alignment, despiking and delays. Option values go through variable substitution
 * first. A numeric parse failure records an ExitCode in the context, leaves that setting
 * unchanged, and the remaining options are still processed.
 */
using System.Globalization;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.SignalProcessing;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentModeCommand : InstrumentCommand
    {
        public InstrumentModeCommand(string commandName, string mdlLine) : base(commandName, mdlLine)
        {
        }

        internal override string Compile(RunContext context)
        {
            // Q and S are plain switches; their presence alone enables the mode, and nothing here
            // turns it off again.
            if (Options.Contains('Q'))
            {
                context.DisableSensorgrams = true;
            }

            if (Options.Contains('S'))
            {
                context.EnableAProgStrictlySequentialMode = true;
            }

            if (Options.TryGet('D', out Option timerOption))
            {
                if (!double.TryParse(context.Variables.SubstituteVariables(timerOption.Value, false), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out double timerValue))
                {
                    context.ExitCode = new ExitCode(65001, 19);
                }
                else
                {
                    // The value is in seconds and stored in milliseconds. Example: 0.5 gives 500.
                    context.SensorgramDeltaTimeMs = (uint)(timerValue * 1000);
                    context.UserSensorgramDeltaTimeMs = context.SensorgramDeltaTimeMs;
                }
            }

            // F is handled after D, so when both are given, UserSensorgramDeltaTimeMs ends up with
            // the F value. Example: D=0.5 and F=2 leave it at 2000.
            if (Options.TryGet('F', out Option filterOption))
            {
                if (!double.TryParse(context.Variables.SubstituteVariables(filterOption.Value, false), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out double filterValue))
                {
                    context.ExitCode = new ExitCode(65001, 20);
                }
                else
                {
                    ISensorgramFilterForRun filter = context.DataProcessor.SensorgramFilterForRun;
                    filter.ResampleToDeltaXMilliseconds = (uint)(filterValue * 1000);
                    context.UserSensorgramDeltaTimeMs = filter.ResampleToDeltaXMilliseconds;
                    // The delta time is forced to 100 ms only when the filter is enabled and the
                    // context reports no delta time set.
                    if (filter.Enabled && !context.IsSensorgramDeltaTimeSet)
                    {
                        context.SensorgramDeltaTimeMs = 100;
                    }
                }
            }

            if (Options.TryGet('A', out Option alignOption))
            {
                string tmpAlignValue = context.Variables.SubstituteVariables(alignOption.Value, false);
                // Only the exact text "1" enables alignment; any other value, such as "0", "true"
                // or " 1", disables it.
                context.DataProcessor.SensorgramTimeAlignerForRun.Enabled = tmpAlignValue == "1";
            }

            if (Options.TryGet('K', out Option despikeOption))
            {
                string tmpDespikeValue = context.Variables.SubstituteVariables(despikeOption.Value, false);
                context.DataProcessor.SensorgramDespikerForRun.Enabled = tmpDespikeValue == "1";
            }


            if (Options.TryGet('W', out Option startupDelayOption))
            {
                if (!double.TryParse(context.Variables.SubstituteVariables(startupDelayOption.Value, false),
                    NumberStyles.Float, NumberFormatInfo.InvariantInfo,
                    out double startupDelayValue))
                {
                    context.ExitCode = new ExitCode(65001, 95);
                }
                else
                {
                    // Seconds are converted to milliseconds. Example: 2.5 gives 2500.
                    context.DataProcessor.SensorgramFilterForRun.DelayTimeInMilliseconds = (short)(startupDelayValue * 1000);
                }
            }

            if (Options.TryGet('Z', out Option alignTimeDelayOption))
            {
                if (!double.TryParse(context.Variables.SubstituteVariables(alignTimeDelayOption.Value, false),
                    NumberStyles.Float, NumberFormatInfo.InvariantInfo,
                    out double alignTimeDelayValue))
                {
                    context.ExitCode = new ExitCode(65001, 96);
                }
                else
                {
                    context.DataProcessor.SensorgramTimeAlignerForRun.DelayTimeMillis = (int) (alignTimeDelayValue*1000);
                }
            }

            return "";
        }
    }
}
