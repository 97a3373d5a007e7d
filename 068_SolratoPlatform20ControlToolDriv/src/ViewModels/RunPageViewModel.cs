using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.ToolDriver.Factory;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Notifications;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
	using Solrato.Platform20.Common.Notifications;
	using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

	/// <summary>
	/// Run Page View Model
	/// </summary>    
	public class RunPageViewModel : PageBaseViewModel
	{	
		
		/// <summary>
		/// Only the no-curve start event is hooked here; instrument and run events are subscribed
		/// later, per start request, so an idle page never reacts to another page's activity.
		/// </summary>
		public RunPageViewModel(RunPage model, IMainNavigationControl mainNavigationControl, NotificationManager notificationManager, IControlSoftware controlSoftware, IDialogService dialogService, ILogHandler logHandler, MethodTemplate methodTemplate)
			: base(model, controlSoftware)
		{
			Type = "RUN";		
			Model.StartNoCurveRunEvent += StartNoCurveEventHandler;
			_mainNavigationControl = mainNavigationControl;
			_notificationManager = notificationManager;
			_dialogService = dialogService;
			_logHandler = logHandler;
			_methodTemplate = methodTemplate;		
		}
		/// <summary>
		/// Event Handler of StartCurveRun Event
		/// </summary>
		private void StartNoCurveEventHandler(object sender, StartCurveRunEventArgs e)
		{
			// Request id and state context are kept so later activity events can be matched to
			// this start and run state written back for printing.
			_stateContext = e.StateContext;
			_currentRequestId = e.ToolRequestId;
			var globalwash = _stateContext.RuntimePredictor;
			// The private ControlSoftware property is only assigned at this point, so handlers
			// that use it must not run before a start event.
			ControlSoftware = _controlSoftware;	
			// Subscribed on every start and dropped on failure or when the matching activity is
			// ready; a second start before either would add the handlers twice.
			ControlSoftware.InstrumentActivityStarted += ControlSoftwareInstrumentActivityStarted;
			ControlSoftware.InstrumentActivityReady += ControlSoftwareInstrumentActivityReady;
			var result = new InstrumentActivityRequestResult();

			// A prerun with errors stops the start before any request is sent to the instrument.
			var preRun = ControlSoftware.PreRunMethod(e.MdlCode);
			if (preRun.ContainsErrors)
			{
				_dialogService.ShowMessageBoxError("The method prerun failed. Please check your input as a first measure. If that does not help, please call service and ask them to check the tool configuration file.");
				result.Result = InstrumentActivityRequestResult.ResultType.Error;
			}
			else
			{
				// Without a current run the name, description and run id are passed as null and
				// Guid.Empty; otherwise the new step is started under the existing run's identity.
				if (_stateContext.CurrentRun == null)
				{
					result = ControlSoftware.StartToolStepMethodRun(e.ToolRequestId, e.MdlCode,
						preRun.DefinedTrays.ToList(),
						e.StateContext.ToolDriverModel.Name, null, null, false, Guid.NewGuid(), _methodTemplate, Guid.Empty, null, null, false, false, e.AllowStartWithoutChip, globalwash);
				}
				else
				{
					result = ControlSoftware.StartToolStepMethodRun(e.ToolRequestId, e.MdlCode,
						preRun.DefinedTrays.ToList(),
						e.StateContext.ToolDriverModel.Name, e.StateContext.CurrentRun.Name, e.StateContext.CurrentRun.Description, false, Guid.NewGuid(), _methodTemplate, e.StateContext.CurrentRun.RunId, null, null, false, false, e.AllowStartWithoutChip, globalwash);
				}
			}
			// The page model sees the outcome whether the failure came from the prerun or from the
			// start request.
			Model.RunResultType = result.Result;
			if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
			{
				// On failure no activity event will match this request, so the handlers are
				// dropped at once rather than left attached.
				ControlSoftware.InstrumentActivityStarted -= ControlSoftwareInstrumentActivityStarted;
				ControlSoftware.InstrumentActivityReady -= ControlSoftwareInstrumentActivityReady;
			}
		}

		#region Attributes

		/// <summary>
		/// Gets the model of the page.
		/// </summary>
		public RunPage Model
		{
			get { return base.Model as RunPage; }
			set { base.Model = value; }
		}

		public bool ShowCurves
		{
			get { return Model.ShowCurves; }
			set { Model.ShowCurves = value; RaisePropertyChanged(() => ShowCurves); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether user can start the method without a covered chip
		/// </summary>
		public bool AllowStartWithoutChip
		{
			get { return Model.AllowStartWithoutChip; }
			set { Model.AllowStartWithoutChip = value; RaisePropertyChanged(() => AllowStartWithoutChip); }
		}

		#endregion

		#region Properties

		private IControlSoftware ControlSoftware { get; set; }
		#endregion

		#region Methods

		/// <summary>
		/// Handles the InstrumentActivityStarted event of the Control Software.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="InstrumentActivityStartedEventArgs"/> instance containing the event data.</param>
		private void ControlSoftwareInstrumentActivityStarted(object sender, InstrumentActivityStartedEventArgs e)
		{
			// Activity events arrive for every request on the control software; only the one this
			// page started counts.
			var correctEvent = e.Activity.RequestId == _currentRequestId;
			if (correctEvent)
			{
				// Run-level handlers are attached only once this page's activity has actually
				// started.
				AddInstrumentActionEventHandlers();
			}
		}

		/// <summary>
		/// Sets the current notification confirmed.
		/// </summary>
		public void SetCurrentNotificationConfirmed()
		{
			// Does nothing when no alert was created by this page.
			if (_notificationManager != null && _currentUserInputRequiredNotification != null)
			{
				var notification = _notificationManager.GetNotification(_currentUserInputRequiredNotification.NotificationId);
				_notificationManager.SetNotificationConfirmed(notification);
			}
		}
		/// <summary>
		/// Creates the user input required notification.
		/// </summary>
		private void CreateUserInputRequiredNotification()
		{
			// At most one action-required alert exists per page; any earlier one is removed first.
			RemoveCurrentNotification();
			if (_notificationManager != null)
			{
				_currentUserInputRequiredNotification = new UserInputRequiredNotificationHandler(_mainNavigationControl, "Action required", "The ongoing activity needs user action to continue");
				// Shows the alert as a popup with two choices; the handler keeps the navigation
				// control so it can lead back to the activity.
				_notificationManager.AddNotificationAlert(_currentUserInputRequiredNotification, true, "Go to activity", "Ignore");
			}
		}

		/// <summary>
		/// Removes the current notification.
		/// </summary>
		public void RemoveCurrentNotification()
		{
			if (_notificationManager != null && _currentUserInputRequiredNotification != null)
			{
				var notification = _notificationManager.GetNotification(_currentUserInputRequiredNotification.NotificationId);
				// The manager may already have dropped the notification, so a missing entry is
				// skipped.
				if (notification != null)
				{
					_notificationManager.RemoveNotification(notification);
				}
			}
		}

		/// <summary>
		/// Adds the instrument action event handlers.
		/// </summary>
		private void AddInstrumentActionEventHandlers()
		{
			ControlSoftware.MethodRunStarted += ControlSoftware_MethodRunStarted;
			ControlSoftware.MethodRunReady += ControlSoftware_MethodRunReady;
			ControlSoftware.MethodNotified += ControlSoftware_MethodNotified;
		}

		/// <summary>
		/// Removes the instrument action event handlers.
		/// </summary>
		private void RemoveInstrumentActionEventHandlers()
		{
			// Guards Dispose, which can run before any start event has assigned the property.
			if (ControlSoftware == null)
			{
				return;
			}
			// Removing a handler that was never added has no effect, so this is called in every
			// state.
			ControlSoftware.InstrumentActivityStarted -= ControlSoftwareInstrumentActivityStarted;
			ControlSoftware.InstrumentActivityReady -= ControlSoftwareInstrumentActivityReady;
			ControlSoftware.MethodRunStarted -= ControlSoftware_MethodRunStarted;
			ControlSoftware.MethodRunReady -= ControlSoftware_MethodRunReady;
			ControlSoftware.MethodNotified -= ControlSoftware_MethodNotified;
		}

		/// <summary>
		/// Handles the InstrumentActivityReady event of the ControlSoftware control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="InstrumentActivityReadyEventArgs"/> instance containing the event data.</param>
		private void ControlSoftwareInstrumentActivityReady(object sender, InstrumentActivityReadyEventArgs e)
		{
			var correctEvent = e.Activity.RequestId == _currentRequestId;
			if (correctEvent)
			{
				// All handlers are dropped before the alert logic, so later events from this
				// finished activity are ignored.
				RemoveInstrumentActionEventHandlers();
				// remove notification
				RemoveCurrentNotification();
				// add user input required notification to notification manager
				// but only if user has not gone back to the root page
				if (e.Activity.State == InstrumentActivityState.Stopped &&
					!(_stateContext.CurrentPageBase is RunPage))
				{
					CreateUserInputRequiredNotification();
				}
			}
		}

		/// <summary>
		/// Handles the MethodNotified event of the ControlSoftware control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MethodNotifiedEventArgs"/> instance containing the event data.</param>
		private void ControlSoftware_MethodNotified(object sender, MethodNotifiedEventArgs e)
		{
			// notify page to update its ui
			Model.MethodNotified(_controlSoftware, _logHandler, e);
		}

		/// <summary>
		/// Handles the <see cref="IControlSoftware.MethodRunReady"/> event of the ControlSoftware control and
		/// updates the RunState in StateContext for printing result.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MethodRunReadyEventArgs"/> instance containing the event data.</param>
		private void ControlSoftware_MethodRunReady(object sender, MethodRunReadyEventArgs e)
		{
			// The run state is copied only when both a context and a run are present.
			if (_stateContext != null && e?.Run != null)
			{
				_stateContext.CurrentRunState = e.Run.State;
			}
		}

		/// <summary>
		/// Handles the MethodRunStarted event of the ControlSoftware control and sets the run to stateContext for printing.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MethodRunStartedEventArgs"/> instance containing the event data.</param>
		private void ControlSoftware_MethodRunStarted(object sender, MethodRunStartedEventArgs e)
		{
			// The run is stored so printing can use it after the page is left.
			_stateContext.CurrentRun = e.Run;
			_stateContext.CurrentRunState = RunState.Running;
		}

		/// <summary>
		/// When implemented in a derived class, unmanaged resources are released when called with disposing = true. Put the generic dispose logic here. If this class has a finalizer, don't implement IDisposable, only implement Dispose(bool disposing).
		/// </summary>
		/// <param name="disposing"><c>true</c> to release managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{ 
			// Guards against a second Dispose removing handlers again.
			if (!this._disposed)
			{
				if (disposing)
				{
					// Unhooks from the model so it does not keep this view model alive.
					Model.StartNoCurveRunEvent -= StartNoCurveEventHandler;
					RemoveInstrumentActionEventHandlers();
				}
				this._disposed = true;
			}
			base.Dispose(disposing);
		}
		#endregion

		private StateContext _stateContext;
		private Guid _currentRequestId;

		private readonly MethodTemplate _methodTemplate;
		private readonly IMainNavigationControl _mainNavigationControl;
		private readonly NotificationManager _notificationManager;
		private UserInputRequiredNotificationHandler _currentUserInputRequiredNotification;

		private readonly IDialogService _dialogService;
		private bool _disposed;
		private readonly ILogHandler _logHandler;
	}
}
