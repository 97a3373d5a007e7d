using System;
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentRawSensorgramCurveCommand : InstrumentCurveCommand
    {
        public InstrumentRawSensorgramCurveCommand(
            string commandName,
            string mdlLine,
            CommandDefinitionBase definition = null)
            : base(commandName, mdlLine, definition)
        {
        }

        internal override string Compile(RunContext context)
        {
            bool ignoreErrors = Options.Contains('I');

            bool aligned = false;
            if (Options.TryGet('A', out Option earlyTimeStampOption))
            {
                aligned = context.Variables.SubstituteVariables(earlyTimeStampOption.Value, false).Equals("1", StringComparison.Ordinal);
            }

            if (aligned)
            {
                // Starting an aligned raw sensorgram a second time records an error code; with
                // alignment enabled, the settings are still replaced afterwards.
                if (context.RawSensorgramWithAlignment.Enabled)
                {
                    // an aligned raw sensorgram was started twice
                    context.ExitCode = RunTimeError.Create(MethodRunExitCode.RawSensorgramAlignedStartedTwice);
                }

                // Aligned settings are stored only when sensorgram time alignment is already
                // enabled, for example by an earlier mode command with A=1.
                if (!context.DataProcessor.SensorgramTimeAlignerForRun.Enabled)
                {
                    // no sensorgram time alignment was started previously, this is only an error without the -I flag.
                    if (!ignoreErrors)
                    {
                        context.ExitCode = RunTimeError.Create(MethodRunExitCode.RawSensorgramAlignedWithoutAlignmentEnabled);
                    }
                }
                else
                {
                    context.RawSensorgramWithAlignment = new RawSensorgramSettings(true, CurveCommandIndex);
                }
            }
            else
            {
                // A second start records an error code, yet the new settings still replace the
                // earlier ones, carrying this command's CurveCommandIndex.
                if (context.RawSensorgram.Enabled)
                {
                    // a raw sensorgram was started twice
                    context.ExitCode = RunTimeError.Create(MethodRunExitCode.RawSensorgramStartedTwice);
                }

                context.RawSensorgram = new RawSensorgramSettings(true, CurveCommandIndex);
            }

            return "";
        }
    }
}
