/*
 * Builds one instrument activity that sets the flow cell temperature and, when the wait flag is
 * true, also waits until that temperature is stable. The constructor picks the name, display text
 * and runtime estimate from the wait flag. MainProcedure sends its commands in a fixed order, and
 * each one runs only if the previous one ended Ready. After a Ready result it compares the
 * requested target with the target value that TemperatureHandler reads from its status stream.
 */
using System.Globalization;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class SetAnalysisTemperatureActivity : InstrumentCommandActivity
    {
        #region Fields

        private readonly TemperatureHandler _temperatureHandler;
        private readonly bool _waitUntilTemperatureIsStable;
        private readonly float _targetTemperature;

        #endregion

        #region Internal constructors

        internal SetAnalysisTemperatureActivity(InstrumentAddress address, TemperatureHandler temperatureHandler, IInstrumentRun runner, float targetTemperature, bool waitUntilTemperatureIsStable, UsageHandler usageHandler, IExceptionHandler exceptionHandler, ILogHandler logHandler)
            : base(InstrumentActivityType.SetAnalysisTemperature, ActivityRequirements.Online, address, "Set flow cell temperature", runner, exceptionHandler)
        {
            Logger = logHandler.GetLogger(GetType());
            if (waitUntilTemperatureIsStable)
            {
                Name = "Control.Temperature.Analysis.WaitFor";
                DisplayName = "Wait for temperature";
            }
            else
            {
                Name = "Control.Temperature.Analysis.Set";
                DisplayName = "Set temperature";
            }
            _temperatureHandler = temperatureHandler;
            _waitUntilTemperatureIsStable = waitUntilTemperatureIsStable;
            _targetTemperature = targetTemperature;

            // This text is for display, so it uses the current culture. The commands below use the
            // invariant culture, so 37.5 is always sent as "37.5" and never as "37,5".
            Information = "Set flow cell temperature: " + _targetTemperature.ToString(CultureInfo.CurrentCulture);
            // Name has to be set before this line, because the estimate is looked up by Name. That
            // way the wait and set variants keep separate estimates, with 30 passed as the
            // fallback.
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, 30));
        }

        /// <summary>
        /// Only the waiting variant says it can be aborted. A plain set returns false.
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
            var ret = RunInstrumentCommand("temp -g o " + _targetTemperature.ToString(CultureInfo.InvariantCulture), 300000);
            if (ret == InstrumentActivityState.Ready)
            {
                // This logging command runs only after the set command returned Ready. Its result
                // replaces ret, so if it fails the wait step is skipped as well.
                ret = RunInstrumentCommand(Definitions.LogUseOfAnalysisTemperatureCommand(_targetTemperature));
            }

            // Execute wait parameter
            if (_waitUntilTemperatureIsStable && ret == InstrumentActivityState.Ready)
            {
                // The wait command gets a second argument 48 times larger than the set command's
                // (14400000 against 300000).
                ret = RunInstrumentCommand("temp o " + _targetTemperature.ToString(CultureInfo.InvariantCulture), 14400000);
            }

            if (ret == InstrumentActivityState.Ready)
            {
                // The result of this check is not used, so ret keeps the state of the last
                // command.
                InstrumentHelper.WaitForSingleTarget(30000, () => _temperatureHandler.AnalysisTargetTemperature, _targetTemperature);
            }

            return ret;
        }
        #endregion
    }
}
