/*
 * View model for editing an MDL method template: it wraps the template in a MethodViewModel,
 * registers it as the single navigation step, and wires the start button and the toolbar buttons
 * to the Send to queue, Prerun, Save and Save as commands. CheckAddToRunQueue decides whether the
 * method can be queued. It refuses while the instrument is offline or an interactive run is
 * active, and it updates the start button tooltip on each check. An IsOnlineChanged subscription
 * on the instrument makes the queue command re-check this state. SaveAs swaps the edited model and
 * the control service for a persisted copy. Dispose removes the subscription before the base
 * cleanup runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources.Components.NavigationView;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.MDLEditor.ViewModels
{
    /// <summary>
    /// Controls the creation and running of MDL methods.
    /// </summary>
    public class MdlEditorMethodViewModel : MdlEditorViewModelBase<MethodTemplate>
    {
        /// <summary>
        /// The connector to the control software.
        /// </summary>
        private IControlSoftware _controlSoftware;
        private bool _disposed;

        /// <summary>
        /// The assay manager.
        /// </summary>
        private readonly AssayManager _assayManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MdlEditorMethodViewModel"/> class. 
        /// </summary>
        /// <param name="model">The method Template model to use.</param>
        /// <param name="controlService">The control service connection.</param>
        /// <param name="mainNavigationControl">Provides navigation.</param>
        /// <param name="assayManager">The assay manager.</param>
        /// <param name="controlSoftware">Provides control software services.</param>
        /// <param name="dialogService">Provides dialog support.</param>
        /// <param name="mdlPrerunnerProvider">Gets the list of available mdl prerunners.</param>
        public MdlEditorMethodViewModel(MethodTemplate model, IControlService controlService, IMainNavigationControl mainNavigationControl, AssayManager assayManager, IControlSoftware controlSoftware, IDialogService dialogService, IMdlPrerunnerProvider mdlPrerunnerProvider)
            :base(model, controlService, mainNavigationControl, assayManager, controlSoftware, dialogService)
        {
            _controlSoftware = controlSoftware;
            _assayManager = assayManager;

            // Created before the navigation step is added, because that step shows
            // MethodDefinition as its content.
            MethodDefinition = new MethodViewModel(model, false, controlSoftware, mdlPrerunnerProvider);            

            // DisplayName is set only when a model is present; otherwise it keeps its default.
            var method = Model;
            if (method != null)
            {
                DisplayName = method.Name;
            }

            NavigationViewModel.Steps.Add(new NavigationStepViewModel(
                    MethodViewModel.StepName,
                    "MdlEditor.Navigation.MethodDefinition",
                    MethodDefinition,
                    ValidateMethodDefinitionStep));
          
            // Main button
            NavigationViewModel.StartButtonText = "Send to queue";
            NavigationViewModel.StartButtonCommand = AddToRunQueueCommand;

            // First group
            NavigationViewModel.ToolBarItemsFirstGroup.Add(new NavigationToolBarButtonViewModel("Prerun", "Prerun method", Level2NavigationActionButtonType.Prerun, PrerunCommand));

            // Second group
            NavigationViewModel.ToolBarItemsSecondGroup.Add(new NavigationToolBarButtonViewModel("Save method", "Save method", Level2NavigationActionButtonType.Save, SaveCommand));
            NavigationViewModel.ToolBarItemsSecondGroup.Add(new NavigationToolBarButtonViewModel("Save as new method", "Save as new method", Level2NavigationActionButtonType.SaveAs, SaveAsCommand));

            // Same condition as in CheckAddToRunQueue, giving the correct tooltip before the first
            // check runs. Keep both in step if the rule changes.
            NavigationViewModel.StartButtonTooltip = _controlSoftware.CurrentRunningInstrumentActivity != null
                                                     && _controlSoftware.CurrentRunningInstrumentActivity.ActionType == RunTypeEnumeration.InteractiveRun
                                                     ? "Cannot send to queue while an interactive run is ongoing"
                                                     : "Add method to Activity queue";


            // The queue command is refreshed whenever the instrument goes online or offline
            if (_controlSoftware.Instrument != null)
            {
                // Nothing is subscribed when no instrument exists at construction time, so the
                // queue command is then never refreshed by connection changes.
                _controlSoftware.Instrument.IsOnlineChanged += InstrumentOnIsOnlineChanged;
            }
        }

        public bool MethodHasChanges()
        {
            // A read-only definition never counts as changed, even if its dirty flag is set.
            return (!MethodDefinition.IsReadOnly && MethodDefinition.IsDirty);
        }

        /// <summary>       
        /// Saves a copy of the method as a new method and continues editing the copy.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void SaveAs()
        {
            // The copy is persisted by SaveAsMethod. A null service means the save did not produce
            // a new service, and editing continues on the original model unchanged.
            MethodTemplate copy = _assayManager.CopyMethod(MethodDefinition.Model);
            IControlService newService = _controlSoftware.SaveAsMethod(copy);
            if(newService != null)
            {
                // The old service is disposed and replaced only when one is currently held.
                if(ControlService != null)
                {
                    ControlService.Dispose();
                    ControlService = newService;
                }
                // Both the step view model and the base Model now point to the copy, so later Save
                // calls write to the new method.
                MethodDefinition.Model = copy;
                Model = copy;
                // The copy was just saved, so the editor starts clean and QueryClosing will not
                // prompt.
                MethodDefinition.IsDirty = false;
                DisplayName = copy.Name;
            }
        }
                     
        private void InstrumentOnIsOnlineChanged(object sender, EventArgs eventArgs)
        {
            // Makes bound controls re-query the queue command, which re-runs CheckAddToRunQueue
            // and refreshes the tooltip.
            AddToRunQueueCommand.RaiseCanExecuteChanged();
        }

        protected override bool CheckAddToRunQueue()
        {
            // A null _controlSoftware, as after disposal, counts as offline and returns false.
            if (!(_controlSoftware?.IsOnline ?? false))
            {
                NavigationViewModel.StartButtonTooltip = "No instrument connection";
                return false;
            }

            // Recomputed on every check so the tooltip returns from "No instrument connection"
            // once the instrument is back online.
            NavigationViewModel.StartButtonTooltip = _controlSoftware.CurrentRunningInstrumentActivity != null
                                                     && _controlSoftware.CurrentRunningInstrumentActivity.ActionType == RunTypeEnumeration.InteractiveRun
                                                     ? "Cannot send to queue while an interactive run is ongoing"
                                                     : "Add method to Activity queue";

            // Queuing is blocked while the running activity is an interactive run. Any other
            // running activity, or none, allows it.
            if (_controlSoftware.CurrentRunningInstrumentActivity != null
                && _controlSoftware.CurrentRunningInstrumentActivity.ActionType == RunTypeEnumeration.InteractiveRun)
            {
                return false;
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_controlSoftware != null)
                    {
                        if (_controlSoftware.Instrument != null)
                        {
                            // Unsubscribing stops the instrument's event from keeping this view
                            // model reachable and calling it after disposal.
                            _controlSoftware.Instrument.IsOnlineChanged -= InstrumentOnIsOnlineChanged;
                        }

                        // Clearing this makes any later CheckAddToRunQueue return false through
                        // the null-conditional check.
                        _controlSoftware = null;
                    }
                }
                _disposed = true;
            }

            // Called outside the guard, so the base disposal of MethodDefinition, ControlService
            // and NavigationViewModel runs under its own guard.
            base.Dispose(disposing);
        }

    }
}
