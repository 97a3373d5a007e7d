/*
 * Defines one instrument activity that switches a light on or off with a single instrument
 * sequence command. The constructor fixes the activity type, label and runtime estimate from the
 * flag, and MainProcedure sends the same flag to the sequence as 1 or 0.
 */
using System.Globalization;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class LightOnOffActivity : InstrumentCommandActivity
    {
        private readonly bool _turnOn;

        /// <summary>
        /// The turnOn flag chooses both the activity type passed to the base (LightOn or LightOff)
        /// and the "Light on" or "Light off" description, and the activity needs the instrument to
        /// be online.
        /// </summary>
        public LightOnOffActivity(InstrumentAddress address, IInstrumentRun runner, bool turnOn, UsageHandler usageHandler, IExceptionHandler exceptionHandler)
            : base(turnOn ? InstrumentActivityType.LightOn : InstrumentActivityType.LightOff, ActivityRequirements.Online, address, "Light " + (turnOn ? "on" : "off"), runner, exceptionHandler)
        {
            _turnOn = turnOn;
            // Because both directions share this Name, the usage time lookup below returns one
            // shared runtime estimate for on and off.
            Name = "Control.Hotel.Light"; // same name for turn on & off
            DisplayName = Definitions.ActivityDisplayNameLightOnOff(turnOn);
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, 5));
        }

        public override InstrumentActivityState MainProcedure()
        {
            // For example, turnOn true builds "sequence -q Light.seq 1". The invariant culture
            // keeps the command text the same on every locale.
            return RunInstrumentCommand(string.Format(CultureInfo.InvariantCulture, "sequence -q Light.seq {0}", _turnOn ? "1" : "0"), 60000);
        }
    }
}
