/*
 * Builds one instrument activity that sets the sample compartment temperature and, when the wait
 * flag is true, also waits until it is stable. The flag decides the name, display text and whether
 * the activity can be aborted. MainProcedure sends the set command and then, if it ended Ready and
 * waiting was asked for, a wait command. After a Ready result it checks the requested target
 * against the tray target value that TemperatureHandler reads from its status stream.
 */
using Solrato.InstrumentCommunication;
using System.Globalization;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class SetTrayTemperatureActivity : InstrumentCommandActivity
    {
        #region Fields

        private readonly bool _waitUntilTemperatureIsStable;
        private readonly TemperatureHandler _temperatureHandler;
        private readonly float _targetTemperature;

        #endregion

        #region Internal constructors

        internal SetTrayTemperatureActivity(InstrumentAddress address, TemperatureHandler temperatureHandler, IInstrumentRun runner, float targetTemperature, bool waitUntilTemperatureIsStable, UsageHandler usageHandler, IExceptionHandler exceptionHandler, ILogHandler logHandler)
            : base(InstrumentActivityType.SetTrayTemperature, ActivityRequirements.Online, address, "Set sample compartment temperature", runner, exceptionHandler) 
        {
            Logger = logHandler.GetLogger(GetType());
            if (waitUntilTemperatureIsStable)
            {
                Name = "Control.Temperature.Tray.WaitFor";
                DisplayName = "Wait for sample compartment temperature";
            }
            else
            {
                Name = "Control.Temperature.Tray.Set";
                DisplayName = "Set sample compartment temperature";
            }
            _temperatureHandler = temperatureHandler;
            _targetTemperature = targetTemperature;
            _waitUntilTemperatureIsStable = waitUntilTemperatureIsStable;

            // This display text uses the current culture, while the commands use the invariant
            // culture so the decimal separator is always '.'.
            Information = "Set sample compartment temperature: " + _targetTemperature.ToString(CultureInfo.CurrentCulture);
            // Name is chosen before this lookup, so the wait and set variants keep separate usage
            // times. When the usage handler has no recorded time, the default rack temperature
            // time is used.
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, usageHandler.DefaultTimes.SetRackTempTime));
        }

        /// <summary>
        /// Only the waiting variant can be aborted while it is not already aborting.
        /// </summary>
        protected override bool CanAbortWhenNotAborting()
        {
            return _waitUntilTemperatureIsStable;
        }

        #endregion

        #region Overrides of InstrumentCommandActivity

        public override InstrumentActivityState MainProcedure()
        {
            Logger.Info(Information);

            // Execute start command
            var ret = RunInstrumentCommand("temp -g t " + _targetTemperature.ToString(CultureInfo.InvariantCulture), 300000);

            // Execute command waiting for temperature to become stable
            if (_waitUntilTemperatureIsStable && ret == InstrumentActivityState.Ready)
            {
                // Runs only if the set command ended Ready. Its second argument is 48 times the
                // set command's (14400000 against 300000).
                ret = RunInstrumentCommand("temp t " + _targetTemperature.ToString(CultureInfo.InvariantCulture), 14400000);
            }

            if (ret == InstrumentActivityState.Ready)
            {
                // Unlike the flow cell activity, there is no logging command before this check.
                // The check's result is not used, and ret is returned unchanged.
                InstrumentHelper.WaitForSingleTarget(30000, () => _temperatureHandler.TrayTargetTemperature, _targetTemperature);
            }

            return ret;
        }
        #endregion
    }
}
