/*
 * Starts a method run when the page model raises its curve-run event and then relays the run's
 * progress. The handler checks the method with a prerun, assigns the tray position to the first
 * used tray and starts the run with this object as the callback. The control software then calls
 * the On* methods. Most of them forward to RunViewModel when it is set. OnRunStarted and
 * OnRunReady also record the run and its state in the shared StateContext. Dispose disposes
 * RunViewModel and unsubscribes from the page model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.ToolDriver.Factory;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
	/// <summary>
	/// ViewModel for run with curves (ApplicationBuilder )
	/// </summary>
	public class RunWithCurvesViewModel : PageBaseViewModel, IMethodRunCallback
	{
		/// <summary>
		/// Assigned from outside and may be null. Every forwarding callback checks it, so
		/// notifications that arrive while it is null are dropped, apart from the StateContext
		/// updates and data confirmation done here.
		/// </summary>
		public RunViewModel RunViewModel { get; set; }

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RunWithCurvesViewModel" /> class.
		/// </summary>
		/// <param name="model">The model.</param>
		/// <param name="controlSoftware">The control software.</param>
		/// <param name="dialogService">The Dialog Service</param>
		/// <param name="logHandler">The Log Handler</param>
		/// <param name="methodTemplate">The method template.</param>
		public RunWithCurvesViewModel(RunPage model, IControlSoftware controlSoftware, IDialogService dialogService,
			ILogHandler logHandler, MethodTemplate methodTemplate)
			: base(model, controlSoftware)
		{
			_methodTemplate = methodTemplate;
			// Removed again in Dispose. Without that, the page model would keep this view model
			// reachable and would still start runs through it.
			Model.StartCurveRunEvent += StartCurveRunEventHandler;
			ControlSoftware = controlSoftware;
			DialogService = dialogService;
			LogHandler = logHandler;
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Handles the <see cref="RunPage.StartCurveRunEvent" /> event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="startCurveRunEventArgs">The <see cref="Solrato.Platform20.Control.ToolDriver.Models.StartCurveRunEventArgs"/> instance containing the event data.</param>
		private void StartCurveRunEventHandler(object sender, StartCurveRunEventArgs startCurveRunEventArgs)
		{
			// Kept so that later callbacks (OnRunStarted, OnRunReady) can write the current run
			// and its state into the same context. It is replaced on each start event.
			_stateContext = startCurveRunEventArgs.StateContext;

			var result = new InstrumentActivityRequestResult();
			// When the prerun reports errors, no run is started. The result is marked Error and
			// still reaches Model.RunResultType at the end.
			if (ControlSoftware.PreRunMethod(startCurveRunEventArgs.MdlCode).ContainsErrors)
			{
				DialogService.ShowMessageBoxError("The method prerun failed. Please check your input as a first measure. If that does not help, please call service and ask them to check the tool configuration file.");
				result.Result = InstrumentActivityRequestResult.ResultType.Error;
			}
			else
			{
				// start the method run
				var runTrays = ControlSoftware.PreRunMethod(startCurveRunEventArgs.MdlCode);
				// Stays null if the second prerun returns null, and null is then passed as the
				// tray list to the start call.
				List<IRackTray> definedTrays=null;
				if (runTrays != null)
				{
					// The new list holds the same tray objects, so setting the position below
					// changes the trays that the prerun returned.
					definedTrays = new List<IRackTray>(runTrays.DefinedTrays);
					foreach (var rackTray in definedTrays)
					{
						// Only the first used tray gets the position. For trays [unused, used,
						// used], only the second one is updated because the loop breaks there.
						if (rackTray.IsUsed)
						{
							rackTray.TrayPositionInHotel = startCurveRunEventArgs.TrayPosition;
							break;
						}
					}
				}

				// Passing this registers the view model as the IMethodRunCallback, which is how
				// the On* methods below get called for this run.
				result = ControlSoftware.StartToolStepMethodRunAskForRunName(startCurveRunEventArgs.ToolRequestId, startCurveRunEventArgs.MdlCode,
					definedTrays,
					startCurveRunEventArgs.StateContext.ToolDriverModel.Name,
					startCurveRunEventArgs.StateContext.RunName, _methodTemplate, Guid.Empty,
					null, this, false, false, startCurveRunEventArgs.AllowStartWithoutChip, startCurveRunEventArgs.StateContext.RuntimePredictor, startCurveRunEventArgs.StateContext.AdditionalRunDescription);

				if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
				{
					DialogService.ShowMessageBoxError(result.ErrorText);
				}
			}

			// Reported for both branches, so the page can react to a failed prerun or a failed
			// start.
			Model.RunResultType = result.Result;
		}

		public void OnBurstNotification(MethodBurstNotificationEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnBurstNotification(args);
		}

		public void OnDataReceivedHandshake(MethodDataReceivedHandshakeEventArgs args)
		{
			// Without a WPF application, the confirmation happens at once on the calling thread.
			// Otherwise it is queued on the UI dispatcher at Background priority, so it runs only
			// after higher-priority dispatcher work already queued.
			var dispatcher = Application.Current;
			if (dispatcher == null)
			{
				args.ConfirmThatDataIsReceived();
				return;
			}

			dispatcher.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(args.ConfirmThatDataIsReceived));
		}

		public void OnRunStarted(MethodRunStartedEventArgs args)
		{
			// Unlike the other callbacks, a null argument throws here, because args.Run is needed
			// for the state context.
			if (args == null)
			{
				throw new System.ArgumentNullException(nameof(args));
			}

			// The context is updated before forwarding, so RunViewModel already sees the run as
			// Running.
			if (_stateContext != null)
			{
				_stateContext.CurrentRun = args.Run;
				_stateContext.CurrentRunState = RunState.Running;
			}

			if (RunViewModel != null)
				RunViewModel.OnRunStarted(args);
		}

		public void OnCycleStarted(MethodCycleStartedEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnCycleStarted(args);
		}

		public void OnCycleEventsAdded(MethodCycleEventEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnCycleEventsAdded(args);
		}

		public void OnReportPointAdded(MethodReportPointAddedEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnReportPointAdded(args);
		}

		public void OnCurveStarted(MethodCurveStartedEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnCurveStarted(args);
		}

		public void OnCurveDataAppend(MethodCurveDataAddedEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnCurveDataAppend(args);
		}

		public void OnInjectionDataReady(MethodInjectionDataEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnInjectionDataReady(args);
		}

		public void OnInjectionDataAdded(MethodInjectionDataEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnInjectionDataAdded(args);
		}

		public void OnInjectionDataStarted(MethodInjectionDataEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnInjectionDataStarted(args);
		}

		public void OnCurveReady(MethodCurveReadyEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnCurveReady(args);
		}

		public void OnCycleReady(MethodCycleReadyEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnCycleReady(args);
		}

		public void OnRunReady(MethodRunReadyEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnRunReady(args);
			// Forwarding happens first, then the final run state is stored. A null args or Run
			// skips only the state update.
			if (_stateContext != null && args != null && args.Run != null)
			{
				_stateContext.CurrentRunState = args.Run.State;
			}
		}

		public void OnAppendLines(string lines)
		{
			if (RunViewModel != null)
				RunViewModel.OnAppendLines(lines);
		}

		public void OnMethodNotified(MethodNotifiedEventArgs args)
		{
			// notify page to update its ui
			Model.MethodNotified(ControlSoftware, LogHandler, args);

			if (RunViewModel != null)
				RunViewModel.OnMethodNotified(args);
		}

		/// <summary>
		/// Status messages are ignored by this view model.
		/// </summary>
		public void OnMethodStatusMessage(MethodStatusMessageEventArgs args)
		{
		}

		public void OnToolReportUpdated(ToolReportUpdatedEventArgs args)
		{
			if (RunViewModel != null)
				RunViewModel.OnToolReportUpdated(args);
		}

		public void WaitingForStableTemperature(bool isWaiting)
		{
			if (RunViewModel != null)
				RunViewModel.WaitingForStableTemperature(isWaiting);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the model of the page.
		/// </summary>
		public RunPage Model
		{
			get { return base.Model as RunPage; }
			set { base.Model = value; }
		}

		/// <summary>
		/// Gets the control software.
		/// </summary>
		private IControlSoftware ControlSoftware { get; }

		/// <summary>
		/// Gets the dialog service
		/// </summary>
		private IDialogService DialogService { get; }

		/// <summary>
		/// Gets the log handler
		/// </summary>
		private ILogHandler LogHandler { get; }
		#endregion

		protected override void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls do nothing here, while the base Dispose is
			// still called each time.
			if (!this._disposed)
			{
				if (disposing)
				{
					if (RunViewModel != null)
					{
						RunViewModel.Dispose();
						// Cleared so that callbacks arriving after disposal fall into the null
						// checks instead of reaching a disposed object.
						RunViewModel = null;
					}
					Model.StartCurveRunEvent -= StartCurveRunEventHandler;
				}
				this._disposed = true;
			}
			base.Dispose(disposing);
		}
		private StateContext _stateContext;
		private readonly MethodTemplate _methodTemplate;
		private bool _disposed;
	}
}
