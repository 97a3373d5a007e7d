using System;
using System.Globalization;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources.Components.NavigationView;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.MDLEditor.ViewModels
{
    /// <summary>
    /// This is the shared editor flow for MDL screens. It owns the method view model, the control
    /// service and the navigation view model, and disposes all three.
    /// </summary>
    public abstract class MdlEditorViewModelBase<TModel> : FolderItemNavigationFlowViewModelBase<TModel>
    {
        private bool _disposed;
        /// <summary>
        /// Gets or sets the control software.
        /// </summary>
        protected IControlSoftware ControlSoftware
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the control service.
        /// </summary>
        protected IControlService ControlService
        {
            get;
            set;
        }

        /// <summary>
        /// The assay manager.
        /// </summary>
        private readonly AssayManager _assayManager;

        /// <summary>
        /// Gets or sets the mdl editor data.
        /// </summary>
        public MethodViewModel MethodDefinition
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the view model for the currently selected tag
        /// </summary>
        public object SelectedNavigationStepViewModel => NavigationViewModel.ActiveStep.StepViewModel;

        /// <summary>
        /// Gets the NavigationViewModel.
        /// </summary>
        /// <value>The NavigationViewModel.</value>
        public NavigationViewModel NavigationViewModel
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Gets the dialog service.
        /// </summary>
        private IDialogService DialogService { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MdlEditorViewModelBase{TModel}"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="controlService">The control service.</param>
        /// <param name="mainNavigationControl">The main navigation control.</param>
        /// <param name="assayManager">The assay manager.</param>
        /// <param name="controlSoftware">The control software.</param>
        /// <param name="dialogService">The dialog service.</param>
        protected MdlEditorViewModelBase(TModel model, IControlService controlService, IMainNavigationControl mainNavigationControl, AssayManager assayManager, IControlSoftware controlSoftware, IDialogService dialogService)
            : base(model, mainNavigationControl)
        {
            ControlService = controlService;
            _assayManager = assayManager;
            ControlSoftware = controlSoftware;
            DialogService = dialogService;
            // ActiveStepChanged is subscribed here and removed in Dispose before the navigation
            // view model is disposed.
            NavigationViewModel = new NavigationViewModel { Title = "Mdl editor" };
            NavigationViewModel.ShowStartButton = true;
            NavigationViewModel.ActiveStepChanged += ActiveStepChangedHandler;
        }
       
        /// <summary>
        /// Active step changed handler.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments for the method.</param>
        private void ActiveStepChangedHandler(object sender, EventArgs e)
        {
            // Notify ourselves about the event
            OnActiveNavigationStepChangedHandler();
        }

        /// <summary>
        /// Checks if close should be enabled or not.
        /// </summary>
        /// <returns>Signals if close should be enabled or not.</returns>
        protected override bool CheckClose()
        {
            return true;
        }

        /// <summary>
        /// Checks that prerun should be enabled or not.
        /// </summary>
        /// <returns>Bool value signaling that prerun is allowed.</returns>
        protected override bool CheckPrerun()
        {
            return MethodDefinition.CanPrerunMethod();
        }

        /// <summary>
        /// Runs a prerun of the method.
        /// </summary>
        protected override void Prerun()
        {
            PrerunMethod(true);
        }

        /// <summary>
        /// This will do a prerun of the method and report errors to the user.
        /// </summary>
        /// <param name="presentMessageOnSuccess">If a message should be presented to the user if things are ok.</param>
        private MdlMethodData PrerunMethod(bool presentMessageOnSuccess)
        {
            var data = MethodDefinition.PrerunMethod();
            // A buffer error overrides the generic text. Any other error type shows only "Prerun
            // failed".
            if (data.ContainsErrors)
            {
                var userMessage = "Prerun failed";
                if (data.PrerunErrorTypes.HasFlag(MdlPrerunErrorTypes.TooManyTraysHaveBeenUsed))
                {
                    userMessage = "Too many tray positions have been used in the sample hotel.";
                }
                DialogService.ShowMessageBoxInfo(userMessage);
            }
            else if (presentMessageOnSuccess)
            {
                DialogService.ShowMessageBoxInfo("The method prerun was successful.");
            }
            // The data is returned whether or not the prerun failed, so callers must check
            // ContainsErrors themselves.
            return data;
        }

        /// <summary>
        /// This always allows queuing. Derived editors narrow it, as the method editor does for
        /// offline and interactive-run states.
        /// </summary>
        protected override bool CheckAddToRunQueue()
        {
            return true;
        }

        protected override void AddToRunQueue()
        {
            // Nothing is queued if the resource check fails, and no prerun is done. Any user
            // message comes from the assay manager.
            if (!_assayManager.CheckAvailableResourcesOk())
            {
                return;
            }
            // The prerun is repeated here without a success message, so queuing always uses
            // freshly computed tray and buffer data.
            var prerunData = PrerunMethod(false);
            if (!prerunData.ContainsErrors)
            {
                // Get backing data.
                bool moveTrays = !prerunData.IsAnyTrayPositionsUsed;
                bool generateResults = prerunData.IsResultsGenerated;

                // Prepare request.
                var runInfo = new Run() { Name = String.Empty, Folder = new Folder() { FolderId = Guid.Empty } };

                // Only prompt for name if we will actually save a run.
                if (moveTrays && generateResults)
                {
                    string displayName = String.IsNullOrEmpty(MethodDefinition.Model.Name) ? "New MDL run" : MethodDefinition.Model.Name;

                    
                    // A separate service is opened on the security-handler connection just for the
                    // save dialog, and disposed once it closes.
                    using (var service = new ControlService(_assayManager.GetSecurityHandlerConnectionString()))
                    {
                        // The default name looks like "Method A 3/1/2024 2:05:07 PM" and follows
                        // the current culture's date and time formats.
                        runInfo.Name = String.Format(CultureInfo.CurrentCulture, "{0} {1} {2}", displayName, DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());

                        // Cancelling the save dialog aborts queuing.
                        if (!_assayManager.SaveRunDialog(runInfo, service, true))
                        {
                            return;
                        }
                    }
                }

                // Check if automation chip is valid.
                if (moveTrays)
                {
                    // The chip is checked only when trays will be moved.
                    var chipValid = ControlSoftware.ValidateCurrentChipIsOk(false);
                    if (!chipValid)
                    {
                        return;
                    }
                }

                var qp = new QueueRunMethodParameters(
                    MethodRunType.Mdl,
                    null,
                    "MDL method run",
                    moveTrays,
                    MethodDefinition.MdlCode,
                    MethodDefinition.Model,
                    runInfo.Name,
                    runInfo.Folder.FolderId)
                {
                    SaveRun = prerunData.IsResultsGenerated
                };
                var result = ControlSoftware.AddMethodRunToQueue(qp);
                // The buffer position can be set only after a successful enqueue, because it needs
                // the new request id. Success raises the started event and then closes the editor.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Success)
                {
                    var activity = ControlSoftware.GetInstrumentActivity(result.RequestId);
                    if (activity != null)
                    {
                        activity.BufferPosition = prerunData.BufferPosition;
                    }

                    OnRaiseStartedEvent();
                    Close();
                }

                // Only this failure type is reported to the user. Any other non-Ok result returns
                // silently with the editor still open.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    DialogService.ShowMessageBoxError(result.ErrorText);
                }
            }
        }


        /// <summary>
        /// Validates the method definition navigation step.
        /// </summary>
        /// <param name="arg">Navigation step to verify</param>
        /// <returns>True if navigation step can be navigated to, false otherwise</returns>
        protected bool ValidateMethodDefinitionStep(NavigationStepViewModel arg)
        {
            return true;
        }

      
        /// <summary>
        /// Called when the active navigation step has changed
        /// </summary>
        protected void OnActiveNavigationStepChangedHandler()
        {
            
        }

        /// <summary>
        /// Checks that save should be enabled or not.
        /// </summary>
        /// <returns>Bool value signaling that save is allowed.</returns>
        protected override bool CheckSave()
        {
            // Save and Save As are enabled only while MdlCode is not null.
            return (MethodDefinition.MdlCode != null);
        }

        protected override void Save()
        {
            SaveMethod();
        }

        /// <summary>
        /// On success this clears the dirty flag and refreshes the title. QueryClosing calls
        /// SaveMethodDefinition directly, so it does neither.
        /// </summary>
        public bool SaveMethod()
        {
            var saveOk = SaveMethodDefinition();
            if (saveOk)
            {
                MethodDefinition.IsDirty = false;
                DisplayName = MethodDefinition.Model.Name;
            }
            return saveOk;
        }

        /// <summary>
        /// Callback that is made by the shell when trying to close the application.
        /// </summary>
        /// <returns>
        /// True - close. 
        /// False - don't close
        /// </returns>
        public override bool QueryClosing()
        {
            // A read-only method never prompts, even if it is dirty.
            if (MethodDefinition.IsReadOnly)
            {
                return true;
            }

            if (MethodDefinition.IsDirty)
            {
                switch (DialogService.ShowMessageBox("Unsaved changes exist. Do you want to save changes before closing?",
                    new DialogCommandButtonViewModel[] {
                    new DialogCommandButtonViewModel("_Save", DialogResponse.Save, false, true),
                    new DialogCommandButtonViewModel("_Don't save", DialogResponse.DontSave),
                    new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true)
                }, DialogImage.Question))
                {
                    case DialogResponse.Cancel:
                        return false; //do not close

                    case DialogResponse.DontSave:
                        return true; //continue to close

                    case DialogResponse.Save:
                        // If the save fails, closing is cancelled.
                        return SaveMethodDefinition(); //close if save is OK
                }
            }

            return true;
        }

        /// <summary>
        /// Saves the method definition.
        /// </summary>
        /// <returns>Signals if save was ok or not.</returns>
        private bool SaveMethodDefinition()
        {
            var saveOK = ControlSoftware.SaveMethod(MethodDefinition.Model, ControlService);
            if (!saveOK)
            {
                return false;
            }

            return true;
        }
        
        protected override bool CheckSaveAs()
        {
            return CheckSave();
        }

        /// <summary>
        /// Saves the current method as a new method.
        /// </summary>
        public void SaveMethodAs()
        {
            SaveAs();
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // MethodDefinition is disposed before the control service that it may still
                    // use.
                    if (MethodDefinition != null)
                    {
                        MethodDefinition.Dispose();
                        MethodDefinition = null;
                    }
                    MethodDefinition = null;
                    ControlSoftware = null;
                    if (ControlService != null)
                    {
                        ControlService.Dispose();
                        ControlService = null;
                    }
                    if (NavigationViewModel != null)
                    {
                        // The handler is removed before disposing so that no step-change event
                        // reaches a disposed editor.
                        NavigationViewModel.ActiveStepChanged -= ActiveStepChangedHandler;
                        NavigationViewModel.Dispose();
                        NavigationViewModel = null;
                    }
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

    }
}
