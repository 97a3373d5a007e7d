/*
 * Base for activities that drive the instrument by running command lines through an
 * IInstrumentRun. Start sets Running and runs the subclass's MainProcedure inside a guard that
 * turns exceptions into Failed and reports any Error. After a failure it resets the instrument; it
 * then disposes the runner, runs any queued abort activity and stores the final State. The helper
 * methods turn a command's ExitCode into an activity state, where Running means "continue", so
 * MainProcedure can chain steps and stop at the first result that is not Running.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.Activity
{
	public abstract class InstrumentCommandActivity : InstrumentActivity
	{
		#region Constructors

		internal InstrumentCommandActivity(InstrumentActivityType activityType, ActivityRequirements requirements, InstrumentAddress address, string tagName, IInstrumentRun runner, IExceptionHandler exceptionHandler)
			: base(activityType, requirements, address, TimeSpan.MinValue)
		{
			TagName = tagName;
			Information = tagName;
			Runner = runner;
            LastExitCode = new ExitCode();
            ExceptionHandler = exceptionHandler;
		}

		#endregion

		public override void Abort(IInstrumentActivityInternals abortActivity)
		{
			if (IsAbortable)
			{   // as this is our activity if we hab been told to abort
                // Don't use aborted commad manager as works better within the insturmnt interface
				Runner.KillCommmand();
			}
            base.Abort(abortActivity);
        }

		public string TagName { get; set; }
		public IInstrumentRun Runner { get; }
		public ExitCode LastExitCode { get; set; }
        private IExceptionHandler ExceptionHandler { get; }
		/// <summary>
		/// Subclass work; a return of Running counts as success and becomes Ready.
		/// </summary>
		public abstract InstrumentActivityState MainProcedure();

		#region RunInstrumentCommand functions

		/// <summary>
		/// Returns Running when the command succeeds; otherwise returns the state chosen by
		/// HandleInstrumentExitCode.
		/// </summary>
		protected InstrumentActivityState RunInstrumentCommandWithoutStateCheck(string commandLine, Int32 timeout)
		{
			ExitCode exitCode;
			if (Runner.TryRunCommand(commandLine, timeout, out exitCode))
			{
				return InstrumentActivityState.Running;
			}
			else
			{
				return HandleInstrumentExitCode(commandLine, exitCode);
			}
		}

		/// <summary>
		/// A non-error code gives Running. An error is stored in LastExitCode. An abort that is not
		/// a lost connection gives Aborted with no Error set; anything else, including an abort
		/// caused by a lost connection, sets Error and gives Failed.
		/// </summary>
		protected InstrumentActivityState HandleInstrumentExitCode(string commandLine, ExitCode exitCode)
		{
			if (exitCode.IsError)
			{
				LastExitCode = exitCode;
				if (exitCode.IsAborted && !exitCode.IsConnectionLost)
				{
					Logger.Info(string.Format(CultureInfo.InvariantCulture, "{0} ({1}) Aborted", TagName, commandLine));
					return InstrumentActivityState.Aborted;
				}
				else
				{
					Error = new InstrumentActivityError(exitCode);
					Logger.Error(string.Format(CultureInfo.InvariantCulture, "{0} ({1}) Errorcode: {2} - {3}", TagName, commandLine, exitCode, Error.CreateErrorMessage()));
					return InstrumentActivityState.Failed;
				}
			}
			else
			{
				return InstrumentActivityState.Running;
			}
		}

		/// <summary>
		/// Skips the command when the activity is no longer Running and returns the current State.
		/// Example: once Abort has set Aborting, the next call returns Aborting without sending
		/// anything.
		/// </summary>
		protected InstrumentActivityState RunInstrumentCommand(string commandLine, Int32 timeout)
		{
			return State == InstrumentActivityState.Running
					   ? RunInstrumentCommandWithoutStateCheck(commandLine, timeout)
					   : State;
		}

		/// <summary>
		/// No state check here: the command runs with a timeout of 35000 whatever State is.
		/// </summary>
		protected InstrumentActivityState RunInstrumentCommand(string commandLine)
		{
			return RunInstrumentCommandWithoutStateCheck(commandLine, 35000);
		}

		#endregion

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		protected InstrumentActivityState UpdateDatabase(InstrumentPostActivity updateDatabasePostActivity)
		{
			if (updateDatabasePostActivity == null)
			{
				throw new ArgumentNullException(nameof(updateDatabasePostActivity));
			}

			// ideally there is no try but this should catch any potential problems arising within other code running on this thread and at least pass back the exception
			try
			{
				updateDatabasePostActivity(this);
			}
			catch (Exception exception)
			{
				ExceptionHandler.LogException(exception);
				Exception = exception;
				return InstrumentActivityState.Failed;
			}
			return InstrumentActivityState.Running;
		}


		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private InstrumentActivityState MainProcedureErrorCatcher()
		{
			// Clears results from any earlier run, so ReportAnyErrors sees only this run's Error.
			LastExitCode = new ExitCode();
			Error = null;
			InstrumentActivityState state = InstrumentActivityState.Running;

			try
			{
				state = MainProcedure();
				if (state == InstrumentActivityState.Running)
				{
					state = InstrumentActivityState.Ready;
				}
			}
			catch (Exception ex)
            {
                state = InstrumentActivityState.Failed;
				Exception = ex;
				Error = new InstrumentActivityError(InstrumentManagerExitCode.InstrumentCommandActivityException, ex.Message);
				ExceptionManager.Instance.LogException(ex);
			}
			finally
			{
				// Runs even after an exception, so the Error set in the catch block is also
				// reported.
				ReportAnyErrors();
			}
			return state;
		}

		private void ReportAnyErrors()
		{
			if (Error != null)
			{
				RunTimeError.ReportError(this);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override void Start()
		{
			State = InstrumentActivityState.Running;
			var state = MainProcedureErrorCatcher();

			if (state == InstrumentActivityState.Failed)
			{			
				// A failed run resets the instrument using this same runner, before it is disposed
				// below.
				ResetAfterInstrumentError(Runner);
			}
			// Dispose here has significantly improved TMM stability and prevented this being an error
			Runner.Dispose();

			// aborting command activity is a bit stop gap - we need to wait for the method to terminate
			// gather any info on what went wrong
			// reset the instrument
			// and then continue
			if (AbortManager.RunAnyPendingAbortActivity())
			{
				// If a queued abort activity ran, the result becomes Aborted whatever
				// MainProcedure returned.
				state = InstrumentActivityState.Aborted;
			}

			// State is written only here, after the cleanup; RunActivityRootProcedure then maps it
			// and raises Ready.
			State = state;
		}
		protected override void OnInstrumentActivityReady(InstrumentActivityReadyEventArgs args)
		{
			base.OnInstrumentActivityReady(args);
			// Disposes the runner once more after the Ready handlers have run; Start has already
			// disposed it once.
			Runner.Dispose();
		}
	}
}
