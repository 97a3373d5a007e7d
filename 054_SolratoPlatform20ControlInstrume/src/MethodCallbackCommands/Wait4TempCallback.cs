/*
 * Implements a method callback that brings the instrument to a target temperature on a background
 * task launched by Start, and reports the outcome through the callback's ExitCommand. Instrument
 * commands go through one runner created by the communication factory. During the long wait, a
 * nested handler lets the wait be ignored: it kills the running command and keeps killing it until
 * a cancellation token is signalled after the wait returns. The waiting internals receive start
 * and ready notifications around the wait and are reset in the finally block whatever the outcome.
 */
using System;
using System.Globalization;
using System.Threading;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
   /// <summary>
   /// This is the main procedure for preparing the system. It is composed of 3 parts
   /// 1. Validate input. There can be 1 optional argument to specify another temperature than analysis. If set, it must be a number.
   /// 2. Check if the system is already in temperature.
   /// 3. If the system is not in temperature, start standby and set temperature.
   /// </summary>
   internal class Wait4TempCallback : MethodCallbackBase
   {
      /// <summary>
      /// Set when the procedure starts; it is read for the argument count and value.
      /// </summary>
      private IInstrumentCallback        _callback;
      private readonly ILogger           _logger;
      private System.Threading.Tasks.Task _task;

      private readonly IInstrumentCommunicationFactory _instrumentCommunicationFactory;
      private readonly IWaitForTemperatureInternals    _waitForTemperatureInternals;

      /// <summary>
      /// Set only once control reaches the try block. Argument errors return before that and leave
      /// it false.
      /// </summary>
      public bool IsFinishedForTest { get; private set; } = false;
      /// <summary>
      /// Creates a new instance that shares the same factory and waiting internals, so each run
      /// gets its own task and callback fields.
      /// </summary>
      public override MethodCallbackBase CreateInstance()
      {
         return new Wait4TempCallback(_instrumentCommunicationFactory, _waitForTemperatureInternals);
      }

      public Wait4TempCallback(IInstrumentCommunicationFactory instrumentCommunicationFactory, IWaitForTemperatureInternals waitForTemperatureInternals)
      {
         _instrumentCommunicationFactory = instrumentCommunicationFactory;
         _waitForTemperatureInternals    = waitForTemperatureInternals;
         _logger                         = LogManager.GetLogger<Wait4TempCallback>(this);
      }

      private void MainProcedure(IInstrumentCallback callback)
      {
         _callback = callback;
         double targetTemp = -123456.7; // We default to analysis temp when not set - but ensure that all temperatures can be logged even 0 and negative
         if (_callback.Arguments.Count > 1)
         {
            callback.ExitCommand(65100, (uint)InstrumentManagerExitCode.CallbackWait4TempInvalidNumberOfArguments);
            return;
         }
         // One argument must parse as an invariant-culture float such as "37.5". Text like "37,5"
         // fails and exits with the parse error code.
         if (_callback.Arguments.Count == 1 && !double.TryParse(_callback.Arguments[0], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out targetTemp))
         {
            callback.ExitCommand(65100, (uint)InstrumentManagerExitCode.CallbackWait4TempCouldNotParseTemperature);
            return;
         }

         var instrumentCommunicationFactory = _instrumentCommunicationFactory;
         var waitForTemperatureInternals    = _waitForTemperatureInternals;
         using var runner                   = instrumentCommunicationFactory.CreateRunner();
         try
         {
            if (_callback.Arguments.Count == 0)
            {
               // With no argument, the target is read from instrument status and the text after
               // the first '=' is parsed. If there is no '=', IndexOf gives -1 and the whole
               // output is parsed.
               runner.TryRunCommand("Status TempOpticsTarget", 35000, out var getTargetExitCode, out var getTargetOutput);
               if (!double.TryParse(getTargetOutput.Substring(getTargetOutput.IndexOf('=') + 1), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out targetTemp))
               {
                  callback.ExitCommand(65100, (uint)InstrumentManagerExitCode.CallbackWait4TempInvalidTemperature);
                  return;
               }
            }
            string setTheVariablesCommand = Definitions.LogUseOfAnalysisTemperatureCommand(targetTemp);
            // Doubled braces come through string.Format as literal braces. The instrument echoes
            // Go only when the optics are stable, targeted at this value and within 0.1 of it.
            string checkTemperatureCommand = string.Format(CultureInfo.InvariantCulture, "IF %S{{TempOpticsStable}}=true and %S{{TempOpticsTarget}}={0} and abs(%S{{TempOptics}}-{0})<0.1 THEN ECHO %E{{RecordHeader}} Go", targetTemp);
            runner.TryRunCommand($"{setTheVariablesCommand}\n{checkTemperatureCommand}", 35000, out var temperatureCheckExitcode, out var temperatureCheckOutput);
            _logger?.Debug(string.Format(CultureInfo.InvariantCulture, "Temperature check exitCode: {0}, output=\"{1}\", command=\"{2}\"", temperatureCheckExitcode, temperatureCheckOutput, checkTemperatureCommand));

            string setTargetTemperatureCommand = string.Format(CultureInfo.InvariantCulture, "TEMP O {0}", targetTemp);
            // Only a successful check can end early with Go. Otherwise the target is set with -g
            // and standby is started, and that command's exit code replaces the check's.
            if (!temperatureCheckExitcode.IsError)
            {
               if (string.Equals(temperatureCheckOutput, "Go", StringComparison.OrdinalIgnoreCase))
               {
                  callback.ExitCommand();
                  _logger?.Debug(string.Format(CultureInfo.InvariantCulture, "Temperture {0} is stable - Go", targetTemp));
                  return;
               }
               runner.TryRunCommand($"{setTargetTemperatureCommand} -g\nSTANDBY S", 180000, out temperatureCheckExitcode);
            }
            // Tests the exit code of whichever command ran last: the check if it failed, otherwise
            // the set-and-standby command.
            if (temperatureCheckExitcode.IsAborted)
            {
               callback.ExitCommand();
               return;
            }
            if (temperatureCheckExitcode.IsError)
            {
               RunTimeError.ReportError("Set temperature", temperatureCheckExitcode);
               callback.ExitCommand(65100, (uint)InstrumentManagerExitCode.CallbackWait4TempFailed);
               return;
            }

            _logger?.Info(string.Format(CultureInfo.InvariantCulture, "Temperture {0} not stable - Wait", targetTemp));
            // The token tells the handler's kill loop that the wait has returned, so the loop
            // stops before the standby end command runs.
            var cts = new CancellationTokenSource();
            var ignoreWaitForTemperatureHandler = new IgnoreWaitForTemperatureHandler(runner, waitForTemperatureInternals, cts.Token);
            // Hands the handler's Ignore to the waiting side so it can end the wait early.
            waitForTemperatureInternals.FireStartWaitingForTemperature(ignoreWaitForTemperatureHandler.Ignore);
            // This long-timeout command is the wait step itself; Ignore ends it by killing the
            // command.
            runner.TryRunCommand(setTargetTemperatureCommand, 86400000, out temperatureCheckExitcode);
            cts.Cancel();

            // If Ignore was pressed then the temperature check was aborted.
            // We also handle if the Break was the source, there is not back channel to know this so we have to assume it was not
            var abortWasNotFromGui = temperatureCheckExitcode.IsAborted && !ignoreWaitForTemperatureHandler.WasIgnored;
            // A lost connection or an abort not caused by Ignore ends with a plain exit and skips
            // the usage log and the standby end.
            if (temperatureCheckExitcode.IsConnectionLost || abortWasNotFromGui)
            {
               waitForTemperatureInternals.FireReadyWaitingForTemperature();
               callback.ExitCommand();
               return;
            }

            // A timeout is turned into a not-reached error, which the error reporting below then
            // counts as a failure.
            if (temperatureCheckExitcode.IsTimeout)
            {
               temperatureCheckExitcode = RunTimeError.CreateExitCode(InstrumentManagerExitCode.SetTemperatureNotReached);
            }

            _logger?.Info(string.Format(CultureInfo.InvariantCulture, "Temperture {0} {1}", targetTemp, ignoreWaitForTemperatureHandler.WasIgnored ? "wait ignored" : "is stable "));
            // The usage counter follows the wait's exit code: abort, fail or, otherwise, success.
            var usageLogEndCommand = "UsageLog -a Control.Temperature.Wait.SuccessCount";
            if (temperatureCheckExitcode.IsAborted)
            {
               usageLogEndCommand = "UsageLog -a Control.Temperature.Wait.AbortCount";
            }
            else if (temperatureCheckExitcode.IsError)
            {
               usageLogEndCommand = "UsageLog -a Control.Temperature.Wait.FailCount";
            }
            ExitCode standbyExitCode = default;
            runner.TryRunCommand($"{usageLogEndCommand}\nSTANDBY E", 1200000, out standbyExitCode);
            // Ready fires here even if Ignore already fired it, so listeners can receive it twice
            // in one run.
            waitForTemperatureInternals.FireReadyWaitingForTemperature();
            if (standbyExitCode.IsConnectionLost)
            {
               callback.ExitCommand();
               return;
            }

            var errorOccurred = false;

            // Aborts are not reported as errors. Both failures are reported before the single
            // failure exit.
            if (!temperatureCheckExitcode.IsAborted && temperatureCheckExitcode.IsError)
            {
               RunTimeError.ReportError("Wait for temperature", temperatureCheckExitcode);
               errorOccurred = true;
            }
            if (!standbyExitCode.IsAborted && standbyExitCode.IsError)
            {
               RunTimeError.ReportError("Stopping standby", standbyExitCode);
               errorOccurred = true;
            }
            if (errorOccurred)
            {
               callback.ExitCommand(65100, (uint)InstrumentManagerExitCode.CallbackWait4TempFailed);
               return;
            }

            callback.ExitCommand();
         }
         finally
         {
            // Runs on every path inside the try, including early returns and exceptions.
            waitForTemperatureInternals.Reset();
            IsFinishedForTest = true;
         }
      }

      public override void Start(IInstrumentCallback callback, IRunService runService, Run runData, IMethodCallbackEventRaiser eventRaiser)
      {
         // Returns at once. The procedure runs on a pool thread, and WaitUntilFinished waits on
         // this stored task.
         _task = System.Threading.Tasks.Task.Run(() => MainProcedure(callback));
      }

      public override bool WaitUntilFinished(TimeSpan timeout)
      {
         // Returns true when Start was never called, because there is no task to wait for.
         return _task?.Wait(timeout) ?? true;
      }

      /// <summary>
      /// The first Ignore records itself, kills the running command and signals ready. Unless the
      /// wait has already returned, it also starts a loop that keeps killing commands once per
      /// second until cancelled.
      /// </summary>
      private class IgnoreWaitForTemperatureHandler
      {
         private readonly IInstrumentRun            _runner;
         public bool                                WasIgnored { get; private set; }
         private readonly IWaitForTemperatureInternals _waitForTemperature;
         private CancellationToken _cancellationToken;

         public IgnoreWaitForTemperatureHandler(IInstrumentRun runner, IWaitForTemperatureInternals waitForTemperature, CancellationToken cancellationToken)
         {
            _runner               = runner;
            _waitForTemperature   = waitForTemperature;
            _cancellationToken    = cancellationToken;
         }

         /// <summary>
         /// We can't start another command after we have killed the temperature check component,
         /// so after terminating it we basically kill the break standby procedure.
         /// Ignoring can only happen during a wait time, so it is not a problem
         /// </summary>
         private void KillUntilCancelled()
         {
            while (!_cancellationToken.IsCancellationRequested)
            {
               _runner.KillCommmand();
               _cancellationToken.WaitHandle.WaitOne(1000); // For now choosing an arbitrary polling cycle - we might find a potential for adjustments depending on how hard our CPU gets hit
            }
         }

         public void Ignore()
         {
            // Repeated calls do nothing, so at most one kill loop starts per handler.
            if (WasIgnored)
            {
               return;
            }
            WasIgnored = true;
            _runner.KillCommmand(); // This is how we break the temperature check
            _waitForTemperature.FireReadyWaitingForTemperature();
            if (!_cancellationToken.IsCancellationRequested)
            {
               System.Threading.Tasks.Task.Run(KillUntilCancelled);
            }
         }
      }
   }
}
