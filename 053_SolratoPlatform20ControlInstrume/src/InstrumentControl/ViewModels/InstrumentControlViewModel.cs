/*
 * Puts the instrument control screen together from an action view model and a status panel, both
 * built in the constructor from the injected services. It keeps context-sensitive help in step
 * with instrument state. The constructor subscribes to the instrument's online-state and
 * activity-ready events, and both handlers refresh the help. The online change also notifies
 * bindings of the online property. Visibility is decided once at construction from the session's
 * roles. Dispose disposes the status panel, removes both subscriptions and clears the references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ApplicationManagement;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityAddItem;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.Common.Patterns.Provider;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentControl.ViewModels
{
	public class InstrumentControlViewModel : ValidatingViewModel
	{
		/// <summary>
		/// Set to null in Dispose, so members that use it after Dispose throw.
		/// </summary>
		private IControlSoftware _controlSoftware;
		private readonly IHelpManager _help;
		private bool _isDisposed;

		public InstrumentActionViewModel InstrumentActionViewModel { get; private set; }
		public InstrumentStatusPanelViewModel InstrumentStatusPanelViewModel { get; private set; }

		public bool IsInstrumentOnline 
		{
			get { return _controlSoftware.IsOnline; }
		} 

		/// <summary>
		/// Computed once in the constructor, so a later role change in the session does not update
		/// it.
		/// </summary>
		public bool IsVisible { get; }

		/// <summary>
		/// Does nothing when no help manager was injected.
		/// </summary>
		public void SetCurrentHelpContext()
		{
			if (_help != null)
			{
				SetHelpTopic(_help);
			}
		}

		/// <summary>
		/// The help manager is written directly only in the offline and no-action branches;
		/// otherwise the action view model, which received the same help manager, sets the context.
		/// </summary>
		private void SetHelpTopic(IHelpManager helpManager)
		{
			// Instrument offline, show the offline help page
			if (!_controlSoftware.IsOnline)
			{
				helpManager.CurrentContext = new ControlHelpInstrumentBasedContext(HelpPages.OfflineControlComponent);
				return;
			}
			
			// Instrument online, let the action view select the help page for the current action
			if (InstrumentActionViewModel != null)
			{
				InstrumentActionViewModel.SetSelectedHelpContent();
			return;
		}

			// Instrument online, but no action view; show the online help page
			helpManager.CurrentContext = new ControlHelpInstrumentBasedContext(HelpPages.OnlineControlComponent);
		}

		public InstrumentControlViewModel(
			IControlSoftware controlSoftware,
			NotificationManager notificationManager,
			IMainNavigationControl mainNavigationViewModel,
			ILogHandler logHandler,
			IDialogService dialogService,
			AssayManager assayManager,
			ApplicationManager applicationManager,
			IHelpManager help,
			IInstrumentCommandConfiguration configuration,
			IErrorReport errorReport,
			IShowMethodCallback showMethodCallback,
			IZoomControl zoom,
			SolratoSessionInfo session,
			INavigator navigator,
			CommonViewModelManager commonViewModelManager, 
			IServiceFactory serviceFactory,
			IProvider<MethodBuilderConfiguration> connectedInstrumentConfiguration,
			IList<InjectionType> availableInjectionTypesAnalyteCommand,
			IFeatureManager featureManager,
			IRunMethodTemplateProvider runMethodTemplateProvider)
		{
			// Both fields are assigned before the log handler check, and a null log handler then
			// throws ArgumentNullException.
			_controlSoftware = controlSoftware;
			_help = help;
			if (logHandler == null) 
			{
				throw new ArgumentNullException("logHandler");
			}
			var logger = logHandler.GetLogger(GetType());
			if (logger.IsDebugEnabled)
				logger.Debug("creating InstrumentControlViewModel");

			// Besides the shared services, the action view model gets an immobilization level
			// provider over the same control software, plus the help manager it uses to set help
			// for the selected action.
			InstrumentActionViewModel = new InstrumentActionViewModel(
				mainNavigationViewModel,
				notificationManager,
				assayManager,
				configuration,
				serviceFactory,
				showMethodCallback,
				zoom,
				controlSoftware,
				dialogService,
				applicationManager,
				logHandler,
				session,
				navigator,
				commonViewModelManager,
				new ImmobilizationLevelProvider(_controlSoftware),
				connectedInstrumentConfiguration,
				availableInjectionTypesAnalyteCommand,
				featureManager,
				runMethodTemplateProvider,
				help
				);

			InstrumentStatusPanelViewModel = new InstrumentStatusPanelViewModel(controlSoftware, dialogService, applicationManager, notificationManager, errorReport, serviceFactory);

			// Visible to users holding any role other than the GxP administrator role.
			IsVisible = Role.AllRoles
				.Where(r => !r.Equals("SolratoGxPadministrator", StringComparison.Ordinal))
				.Any(session.HasRole);

			// Subscribed last, after both child view models exist, because the handlers reach the
			// action view model through the help update.
			_controlSoftware.Instrument.IsOnlineChanged += InstrumentOnIsOnlineChanged;
			_controlSoftware.Instrument.InstrumentActivityReady += InstrumentOnInstrumentActivityReady;
		}

		/// <summary>
		/// Forwarded to the action view model; does nothing once it is null, as it is after
		/// Dispose.
		/// </summary>
		public void SelectRunningItem()
		{
			if (InstrumentActionViewModel != null)
			{
				InstrumentActionViewModel.SelectRunningItem();
			}
		}

		public void AddAndSelectReminderTool(ReminderToolType reminderToolType)
		{
			if (InstrumentActionViewModel != null)
			{
				InstrumentActionViewModel.AddAndSelectReminderTool(reminderToolType);
			}
		}

		private void InstrumentOnIsOnlineChanged(object sender, EventArgs eventArgs)
		{
			RaisePropertyChanged(() => IsInstrumentOnline);

			// Context-sensitive help; try to update.
			SetCurrentHelpContext();
		}

		/// <summary>
		/// Any exception from updating the help is caught and discarded here, so it never reaches
		/// whatever raised the instrument event.
		/// </summary>
		private void InstrumentOnInstrumentActivityReady(object sender, InstrumentActivityReadyEventArgs e)
		{
			// Context-sensitive help; set the correct context for running methods and immobilization.
			try
			{
				SetCurrentHelpContext();
			}
			catch (Exception)
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
                    // The status panel is disposed before its reference is cleared; the action
                    // view model reference is only cleared.
                    InstrumentActionViewModel = null;
					if (InstrumentStatusPanelViewModel != null)
						InstrumentStatusPanelViewModel.Dispose();
					InstrumentStatusPanelViewModel = null;

					// Unsubscribes before _controlSoftware is nulled, because removing the
					// handlers needs the instrument reference.
					_controlSoftware.Instrument.IsOnlineChanged -= InstrumentOnIsOnlineChanged;
					_controlSoftware.Instrument.InstrumentActivityReady -= InstrumentOnInstrumentActivityReady;
					_controlSoftware = null;
				}
				_isDisposed = true;
			}
			base.Dispose(disposing);
		}

		public void RefreshData()
		{
			// Must not be called after Dispose, because Dispose clears the action view model.
			InstrumentActionViewModel.RefreshData();
		}
	}
}
