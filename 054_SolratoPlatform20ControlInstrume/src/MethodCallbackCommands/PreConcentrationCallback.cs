/*
 * Runs a pre-concentration step toward a target level. It parses five integer arguments and an
 * optional sixth step text, and gets report points for the given cycle, flow channel and flow cell
 * through AimForCallback. AimForTargetLevel.PreConcentration then returns MDL commands and a
 * result. A successful result runs the returned commands and exits normally; any other result runs
 * the fallback step text and exits the method. Argument errors exit with 39, an ArgumentException
 * from the calculation with 40, and any other exception with 41.
 */
using System;
using System.Linq;
using Solrato.Platform20.Control.Interfaces.Immobilization;
using Solrato.Platform20.Control.Immobilization.Models.AimFor;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class PreConcentrationCallback : MethodCallbackBase
    {
        private readonly IAimForTargetLevel _aimForTargetLevel;
        /// <summary>
        /// Not used by Start; it is kept so CreateInstance can pass it on.
        /// </summary>
        private readonly ICurrentState _currentState;

        internal PreConcentrationCallback(ICurrentState currentState)
        {
            _currentState = currentState;
            // Each instance builds its own calculator.
            _aimForTargetLevel = new AimForTargetLevel();
        }

        public override MethodCallbackBase CreateInstance()
        {
            return new PreConcentrationCallback(_currentState);
        }

        public override async void Start(IInstrumentCallback callback, IRunService runServic, Run runData, IMethodCallbackEventRaiser eventRaiser)
        {
            try
            {
                var argumentCount = callback.Arguments.Count;
                // Five or six arguments are accepted.
                if (argumentCount < 5 || argumentCount > 6)
                {
                    // Invalid arguments (only {0} for {1})
                    callback.ExitCommand(65100, 39);
                    return;
                }

                // Arguments are read as target level, cycle number, flow channel, flow cell and
                // dilution step count; any one that is not an integer exits with code 39.
                if (!int.TryParse(callback.Arguments[0], out int targetLevel) || !int.TryParse(callback.Arguments[1], out int cycleNumber) ||
                    !int.TryParse(callback.Arguments[2], out int flowChannel) || !int.TryParse(callback.Arguments[3], out int flowCell) ||
                    !int.TryParse(callback.Arguments[4], out int concentrationDilutionSteps))
                {
                    // Invalid arguments (only {0} for {1})
                    callback.ExitCommand(65100, 39);
                    return;
                }

                // Used as the fallback step when no sixth argument is given.
                var stepsInConcentrationDilution = "RPWAIT"; // default step
                if (argumentCount == 6)
                {
                    stepsInConcentrationDilution = callback.Arguments[5];
                }

                var reportPoints = AimForCallback.GetReportPoints(runData, cycleNumber, flowChannel, flowCell);

                var newMdlCommands = string.Empty;
                // These starting values are replaced by the tuple that PreConcentration returns.
                var result = PreConcentrationResult.Successful;
                try
                {
                    (newMdlCommands, result) = _aimForTargetLevel.PreConcentration(targetLevel, concentrationDilutionSteps, reportPoints);
                }
                catch (ArgumentException e) //reportpoints in argumentexception
                {
                    LogManager.GetLogger<PreConcentrationCallback>(this).Error(e);
                    // Internal error in Pre-concentration step
                    callback.ExitCommand(65100, 40);
                    return;
                }

                var mdlCommands = newMdlCommands;
                if (result != PreConcentrationResult.Successful)
                {
                    // On any result other than Successful, the generated commands are dropped and
                    // only the fallback runs. With five arguments this sends "\nRPWAIT".
                    mdlCommands = "\n" + stepsInConcentrationDilution;
                }

                // Start mdl commands: our new Pre-concentration commands from the mdl-file
                await callback.StartMdlCommandsAsync(mdlCommands);

                // This test and the one below are opposites, so exactly one kind of exit follows
                // the commands.
                if (result == PreConcentrationResult.Successful)
                {
                    // No more steps to run
                    callback.ExitCommand();
                }

                // success stop the run here
                if (result != PreConcentrationResult.Successful)
                {
                    // Runs the ExitMethod form of exit, not the plain exit used on success.
                    callback.ExitCommand(HowToExit.ExitMethod);
                }
            }
            catch (Exception e)
            {
                // Also catches failures from StartMdlCommandsAsync and from collecting the report
                // points.
                LogManager.GetLogger<PreConcentrationCallback>(this).Error(e);
                // Internal error in Pre-concentration step
                callback.ExitCommand(65100, 41);
            }
        }
    }
}
