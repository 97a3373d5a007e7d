/*
 * Lets the user review a queued method run that is waiting for user action, choose a buffer
 * position, name the run and send it to the instrument. The constructor builds a large or small
 * hotel view model, rewrites the run's MDL for the default buffer and attaches a
 * MethodBuilderRuntimePredictor to the queued request, so runtime estimates follow the buffer
 * choice. Setting SelectedBuffer writes through to that predictor, rewrites its MDL and asks the
 * control software to recompute every queued run time. SendToInstrumentCommand runs
 * CreateRunAndSendToInstrument: it checks the state, the resources and, for published procedures,
 * the password, then shows the run-name dialog, and only if that succeeds does it complete the
 * request. Most display properties read the run parameters from the queue manager again on each
 * get instead of caching them.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Resources.Components.PopupWindowWithTextView;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Common.Components.BufferSelector;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
    public class InstrumentActionPendingSeries8TrayPositionSelectionViewModel : ValidatingViewModel, IBufferSelectorViewModel
    {
        private readonly IControlSoftware _controlSoftware;
        private readonly AssayManager _assayManager;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Created in the constructor and assigned as the queued request's runtime predictor. Its
        /// UseBufferPosition is the single store behind SelectedBuffer.
        /// </summary>
        private readonly MethodBuilderRuntimePredictor _methodBuilderRuntimePredictor;

        /// <summary>
        /// Created lazily by SendToInstrumentCommand so that it is not bound before the fields
        /// CanSendToInstrument reads have been set.
        /// </summary>
        private DelegateCommand _sendToInstrumentCommand;
        private bool _isDisposed;
        private ShelfViewModel _viewTrayViewModel;
        /// <summary>
        /// Starts empty, so a published procedure cannot be sent until the user types a password.
        /// CanSendToInstrument replaces it with a new empty instance whenever the request is not
        /// waiting for user action.
        /// </summary>
        private SecureString _password = new SecureString();

        /// <summary>
        /// Maps the instrument's buffer selector option to the choices the buffer selector control
        /// offers. An unmatched option, including None, falls back to A.
        /// </summary>
        public BufferSelectionConfiguration BufferSelectionConfiguration
        {
            get
            {
                switch (_controlSoftware.Buffer.SelectorOption)
                {
                    case BufferSelectorOption.A:
                        return BufferSelectionConfiguration.A;
                    case BufferSelectorOption.Ab:
                        return BufferSelectionConfiguration.AB;
                    case BufferSelectorOption.Abc:
                        return BufferSelectionConfiguration.ABC;
                    case BufferSelectorOption.Abcd:
                        return BufferSelectionConfiguration.ABCD;
                    default:
                        return BufferSelectionConfiguration.A;
                }
            }
        }

        /// <summary>
        /// Has no backing field. Reads and writes go to the predictor's UseBufferPosition,
        /// translated between the two enums by name.
        /// </summary>
        public BufferSelection SelectedBuffer
        {
            get
            {
                switch (_methodBuilderRuntimePredictor.UseBufferPosition)
                {
                    case BufferPosition.A:
                        return BufferSelection.A;
                    case BufferPosition.B:
                        return BufferSelection.B;
                    case BufferPosition.C:
                        return BufferSelection.C;
                    case BufferPosition.D:
                        return BufferSelection.D;
                    default:
                        return BufferSelection.A;
                }
            }
            set
            {
                switch (value)
                {
                    case BufferSelection.A:
                        _methodBuilderRuntimePredictor.UseBufferPosition = BufferPosition.A;
                        break;
                    case BufferSelection.B:
                        _methodBuilderRuntimePredictor.UseBufferPosition = BufferPosition.B;
                        break;
                    case BufferSelection.C:
                        _methodBuilderRuntimePredictor.UseBufferPosition = BufferPosition.C;
                        break;
                    case BufferSelection.D:
                        _methodBuilderRuntimePredictor.UseBufferPosition = BufferPosition.D;
                        break;
                    default:
                        // The value is rejected before anything changes, so an invalid selection
                        // leaves the predictor and the queue estimates untouched.
                        throw new ArgumentOutOfRangeException("value",value,null);
                }
                // The predictor's MDL is updated first, so the queue-wide runtime recomputation
                // that follows sees the new buffer.
                UpdateRunTimePredicator();
                _controlSoftware.UpdateAllQueuedRunTimes();
            }
        }

        /// <summary>
        /// Converts by number rather than by name: the underlying integer of the BufferSelection
        /// plus one is taken as the BufferPosition.
        /// </summary>
        public static BufferPosition
            BufferSelectionToBufferPosition(BufferSelection buffer)
        {
            return ((BufferPosition) buffer + 1);
        }

        public SecureString Password
        {
            get { return _password; }
            // Replacing the password re-evaluates the command, because CanSendToInstrument
            // requires a non-empty password for published procedures.
            set
            {
                _password = value;
                SendToInstrumentCommand.RaiseCanExecuteChanged();
            }
        }

        public InstrumentActionPendingSeries8TrayPositionSelectionViewModel(IInstrumentActivityQueuedRequest instrumentActivityListItem,
            IControlSoftware controlSoftware, AssayManager assayManager, IDialogService dialogService)
        {
            _controlSoftware = controlSoftware;
            _assayManager = assayManager;
            _dialogService = dialogService;
            ValidationViewModel = new PopupWindowWithTextViewModel();

            // Only the large hotel view model raises PreviewToggled, so the tray preview is wired
            // up only for large hotels.
            if (_controlSoftware.Hotel.LargeHotel)
            {
                var hotelViewModel = new BigHotelViewModel(instrumentActivityListItem, controlSoftware);
                hotelViewModel.PreviewToggled += HotelOnPreviewToggled;
                HotelViewModel = hotelViewModel;
            }
            else
            {
                HotelViewModel = new SmallHotelViewModel(instrumentActivityListItem, controlSoftware, false);
            }
            
            // Must be assigned before the MDL is read on the next lines, because those lines go
            // through this property.
            InstrumentActivityListItem = instrumentActivityListItem;
            var defaultBuffer = _controlSoftware.GetDefaultBufferPositionForActivity(instrumentActivityListItem.RequestId);
            var mdlCode = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun().MdlMethod;
            // The run's MDL is rewritten for the activity's default buffer before the predictor is
            // built, so the first runtime estimate uses that buffer.
            mdlCode = MdlGenerator.UpdateMdlBufferPosition(mdlCode, defaultBuffer, SupportBufferSelector);
            _methodBuilderRuntimePredictor = new MethodBuilderRuntimePredictor(controlSoftware,new InstrumentActivityContext{BufferPosition = _controlSoftware.Buffer.Position},defaultBuffer, mdlCode);

            InstrumentActivityListItem.RuntimeAndConsumptionEstimates.RuntimePredictor = _methodBuilderRuntimePredictor;
            // When the instrument has no buffer selector, the request's buffer position is reset
            // to the enum default rather than to the activity default.
            InstrumentActivityListItem.BufferPosition = SupportBufferSelector ? defaultBuffer : default(BufferPosition);
            // Runs only after the predictor and the list item are set, because CanSendToInstrument
            // reads the request state.
            SendToInstrumentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The sender is assumed to be a ShelfViewModel. A shelf whose preview was turned on
        /// becomes the previewed tray, and turning the preview off clears it.
        /// </summary>
        private void HotelOnPreviewToggled(object sender, EventArgs eventArgs)
        {
            var senderTray = (ShelfViewModel)sender;
            ViewTrayViewModel = senderTray.ShowPreview ? senderTray : null;
        }
        
        public bool SupportBufferSelector
        {
            get { return _controlSoftware.Buffer.SelectorOption != BufferSelectorOption.None; }
        }

        /// <summary>
        /// Buffer selection is offered only while the request waits for user action and the run's
        /// MDL contains the "!BufferSelection" marker.
        /// </summary>
        public bool IsBufferSelectionAllowed
        {
            get
            {
                return
                    (InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun().MdlMethod.Contains("!BufferSelection") &&
                    InstrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired);
            }
        }

        /// <summary>
        /// Does nothing without a buffer selector. Otherwise it copies the selection to the
        /// request's BufferPosition and rebuilds the predictor's MDL from the run's unmodified MDL
        /// with the new buffer.
        /// </summary>
        private void UpdateRunTimePredicator()
        {
            if (SupportBufferSelector)
            {
                // Goes through the numeric conversion, not the by-name mapping used by
                // SelectedBuffer's setter.
                InstrumentActivityListItem.BufferPosition = BufferSelectionToBufferPosition(SelectedBuffer);
                var mdlCode = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun().MdlMethod;
                _methodBuilderRuntimePredictor.MdlCode = MdlGenerator.UpdateMdlBufferPosition(mdlCode,
                         _methodBuilderRuntimePredictor.UseBufferPosition, SupportBufferSelector);
            }
        }

        public string BufferBottleContent
        {
            get
            {
                // Covers a missing list item, missing estimates and an empty buffer name.
                if (string.IsNullOrEmpty(InstrumentActivityListItem?.RuntimeAndConsumptionEstimates?.BufferName))
                {
                    return "Not specified";
                }
                return InstrumentActivityListItem.RuntimeAndConsumptionEstimates.BufferName;
            }
        }

        public string BufferBottleVolume
        {
            get
            {
                if (InstrumentActivityListItem?.RuntimeAndConsumptionEstimates == null)
                {
                    return "Not specified";
                }
                // The stored volume is divided by 1000 and truncated, so 2999 shows "2 ml" and 999
                // shows "0 ml".
                return string.Format(CultureInfo.CurrentCulture, "{0} ml",(int)(InstrumentActivityListItem.RuntimeAndConsumptionEstimates.BufferVolume / 1000.0));
            }
        }

        public string WaterBottleContent
        {
            get
            {
                if (string.IsNullOrEmpty(InstrumentActivityListItem?.RuntimeAndConsumptionEstimates?.WaterName))
                {
                    return "Not specified";
                }
                return InstrumentActivityListItem.RuntimeAndConsumptionEstimates.WaterName;
            }
        }

        public string WaterBottleVolume
        {
            get
            {
                if (InstrumentActivityListItem?.RuntimeAndConsumptionEstimates == null)
                {
                    return "Not specified";
                }
                return string.Format(CultureInfo.CurrentCulture, "{0} ml",(int)(InstrumentActivityListItem.RuntimeAndConsumptionEstimates.WaterVolume / 1000.0));
            }
        }

        public string ReagentBottleContent
        {
            get
            {
                if (string.IsNullOrEmpty(InstrumentActivityListItem?.RuntimeAndConsumptionEstimates?.ReagentName))
                {
                    return "Not specified";
                }
                if (InstrumentActivityListItem?.RuntimeAndConsumptionEstimates == null)
                {
                    return InstrumentActivityListItem.RuntimeAndConsumptionEstimates.ReagentName;
                }
                // A named reagent with zero estimated volume is reported as unused rather than
                // shown by name.
                if (InstrumentActivityListItem.RuntimeAndConsumptionEstimates.ReagentVolume > 0)
                {
                    return InstrumentActivityListItem.RuntimeAndConsumptionEstimates.ReagentName;
                }
                return "Not used. Put tube in water bottle";
            }
        }

        public string ReagentBottleVolume
        {
            get
            {
                if (InstrumentActivityListItem?.RuntimeAndConsumptionEstimates == null)
                {
                    return "Not specified";
                }
                return string.Format(CultureInfo.CurrentCulture, "{0} ml",(int)(InstrumentActivityListItem.RuntimeAndConsumptionEstimates.ReagentVolume / 1000.0));
            }
        }

        /// <summary>
        /// Whether a run is named depends on a non-empty FolderId, not on the name itself. A run
        /// with a name but no folder still shows "Not defined".
        /// </summary>
        public string RunName
        {
            get
            {
                var run = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                if (run.FolderId != Guid.Empty)
                {
                    return run.RunName;
                }
                return "Not defined";
            }
        }

        public bool IsRunNameDefined
        {
            get
            {
                return
                    InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun()
                        .FolderId != Guid.Empty;
            }
        }

        public PopupWindowWithTextViewModel ValidationViewModel { get; private set; }

        /// <summary>
        /// Opens the save-run dialog, prefilled with a suggested name and, only when a folder is
        /// already set, the existing folder and description. On success it copies name, description
        /// and folder back into the queued run parameters and refreshes the run-name bindings and
        /// the command.
        /// </summary>
        private bool AskUserForRunName()
        {
            var run = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
            var dalRun = new Run()
            {
                Name = InstrumentActivityContext.RunNameForDialog(run,  _assayManager.GetSecurityHandlerConnectionString()),
                Folder = run.FolderId == Guid.Empty
                    ? null
                    : new Folder
                    {
                        FolderId = run.FolderId,
                    },
                Description = run.FolderId == Guid.Empty ? null : run.Description
            };
            using (var controlService = new ControlService(_assayManager.GetSecurityHandlerConnectionString()))
            {
                // The last argument tells the dialog whether the control software is in any
                // service mode.
                var ok = _assayManager.SaveRunDialog(dalRun,controlService,_controlSoftware.ServiceMode != ServiceModeLevel.None);
                if (ok)
                {
                    run.RunName = dalRun.Name;
                    run.Description = dalRun.Description;
                    // From this point FolderId is non-empty, which is what ValidateRunName and
                    // IsRunNameDefined test.
                    run.FolderId = dalRun.Folder.FolderId;
                    RaisePropertyChanged(() => IsRunNameDefined);
                    RaisePropertyChanged(() => RunName);
                    SendToInstrumentCommand.RaiseCanExecuteChanged();
                }
                return ok;
            }
        }

        public IInstrumentActivityQueuedRequest InstrumentActivityListItem { get; set; }

        public bool NoPositionsInMethod
        {
            get
            {
                return HotelViewModel.IsEmpty;
            }
        }

        /// <summary>
        /// Passes as soon as the run has a folder. Otherwise, unless silent, it opens the
        /// validation popup with a message before returning false.
        /// </summary>
        private bool ValidateRunName(bool silent)
        {
            if (InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun().FolderId != Guid.Empty)
            {
                return true;
            }
            if (silent)
            {
                return false;
            }
            ValidationViewModel.HeaderText = "The run name needs to be specified";
            ValidationViewModel.IsOpen = true;
            return false;
        }

        public DelegateCommand SendToInstrumentCommand
        {
            get { return _sendToInstrumentCommand ?? (_sendToInstrumentCommand = new DelegateCommand(CreateRunAndSendToInstrument,CanSendToInstrument)); }
        }

        public HotelViewModelBase HotelViewModel { get; set; }

        /// <summary>
        /// Returns "Unsaved" for multi-step requests, for action types other than MethodBuilder,
        /// Mdl and Griffin, and when the run has no method template name.
        /// </summary>
        public string MethodName
        {
            get
            {
                string methodName = "Unsaved";
                
                if (InstrumentActivityListItem is InstrumentActivityQueuedRequestMultiStep)
                {
                    return methodName;
                }
                if (!(InstrumentActivityListItem.ActionType == RunTypeEnumeration.MethodBuilder || InstrumentActivityListItem.ActionType ==  RunTypeEnumeration.Mdl || 
                     InstrumentActivityListItem.ActionType == RunTypeEnumeration.Griffin ))
                {
                    return methodName;
                }
                var runParameters = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                if (!string.IsNullOrEmpty(runParameters?.MethodTemplate?.Name))
                {
                    methodName = runParameters.MethodTemplate.Name;
                }
                return methodName;
            }
        }

        public bool IsPublished
        {
            get { return PublishedId.HasValue; }
        }

        public string MethodOrProcedureName
        {
            get { return IsPublished ? PublishedName : MethodName; }
        }

        /// <summary>
        /// Opens a new data service on each get to look up the published procedure's name. Returns
        /// null when the run has no published version id.
        /// </summary>
        public string PublishedName
        {
            get
            {
                string result = null;
                if (PublishedId != null)
                {
                    using (var dalService = new ControlService(_assayManager.GetSecurityHandlerConnectionString()))
                    {
                        result = dalService.GetPublishedProcedureName(PublishedId.Value);
                    }
                }
                return result;
            }
        }

        public string PublishedVersion
        {
            get
            {
                string result = null;
                if (IsPublished)
                {
                    InstrumentActivityParametersMethodRun runParameter =
                        InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                    if (runParameter != null)
                    {
                        result = runParameter.PublishedVersionNumber.ToString(CultureInfo.CurrentCulture);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Only MethodBuilder, Mdl, Griffin and Immobilization requests show the run description.
        /// Any other type, or missing run parameters, gives an empty string.
        /// </summary>
        public string Details
        {
            get
            {
                var details = String.Empty;
                switch (InstrumentActivityListItem.ActionType)
                {
                    case RunTypeEnumeration.MethodBuilder:
                    case RunTypeEnumeration.Mdl:
                    case RunTypeEnumeration.Griffin:
                    case RunTypeEnumeration.Immobilization:
                        {
                            var runParameters = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                            if (runParameters == null)
                            {
                                return details;
                            }
                            details = string.IsNullOrEmpty(runParameters.Description) ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0}", runParameters.Description);
                            break;
                        }
                }
                return details;
            }
        }

        /// <summary>
        /// Published procedures take their description from the data service for the run's
        /// published version. Otherwise the run description from Details is used.
        /// </summary>
        public string MethodOrProcedureDetails
        {
            get
            {
                string result = null;
                if (PublishedId != null)
                {
                    using (var dalService = new ControlService(_assayManager.GetSecurityHandlerConnectionString()))
                    {
                        var runParameter =
                            InstrumentActivityListItem?.QueueManager.GetInstrumentActivityParametersMethodRun();
                        if (runParameter != null)
                        {
                            result = dalService.GetPublishedProcedureDescription(PublishedId.Value,
                                runParameter.PublishedVersionNumber);
                        }
                    }
                }
                else
                {
                    result = Details;
                }
                return result;
            }
        }

        public ShelfViewModel ViewTrayViewModel
        {
            get { return _viewTrayViewModel; }
            set
            {
                // Skipping an unchanged value avoids raising change notifications for the same
                // tray.
                if (_viewTrayViewModel == value)
                {
                    return;
                }
                _viewTrayViewModel = value;
                RaisePropertyChanged(() => ViewTrayViewModel);
                // IsPreviewShown is derived from this property, so it is notified here as well.
                RaisePropertyChanged(() => IsPreviewShown);
            }
        }

        public bool IsPreviewShown
        {
            get { return ViewTrayViewModel != null; }
        }

        public bool IsPasswordEnabled
        {
            get; set;
        }

        /// <summary>
        /// Has side effects: it updates IsPasswordEnabled and, when the request no longer waits for
        /// user action, clears the password. The new password is written to the field directly,
        /// because the Password setter would re-enter this evaluation.
        /// </summary>
        public bool CanSendToInstrument()
        {
            
            IsPasswordEnabled = (InstrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired);
            RaisePropertyChanged(() => IsPasswordEnabled);
            if (!IsPasswordEnabled)
            {
                _password = new SecureString();
                RaisePropertyChanged(() => Password);
            }
            // Example: a published procedure in UserActionRequired state with an empty password
            // returns false, and the same request with any typed password returns true.
            return ((InstrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired ) &&
                    (!IsPublished || Password.Length > 0));
        }

        /// <summary>
        /// Each guard is checked again here because the command can be run without a fresh
        /// CanExecute. The run-name dialog is shown only after resources and the password pass, and
        /// the send happens only if the user confirms the dialog.
        /// </summary>
        public void CreateRunAndSendToInstrument()
        {
            if (InstrumentActivityListItem.State != InstrumentActivityRequestState.UserActionRequired)
            {
                return;
            }
            if (!_assayManager.CheckAvailableResourcesOk())
            {
                return;
            }
            if (IsPublished && (CheckPassword() == false))
            {
                return;
            }
            if (AskUserForRunName())
            {
                SendToInstrument();
            }
            // Raised even when nothing was sent, because a successful send can change the request
            // state this property depends on.
            RaisePropertyChanged(() => IsBufferSelectionAllowed);
        }

        /// <summary>
        /// Sends only if the run is named and the chip check passes. The buffer position is written
        /// into the run's MDL before completion is requested, so the completed run carries the
        /// chosen buffer.
        /// </summary>
        public void SendToInstrument()
        {
            InstrumentActivityParametersMethodRun runInformation = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
            if (ValidateStart(false) && _controlSoftware.ValidateCurrentChipIsOk(runInformation.AllowStartWithoutChip))
            {
                var mdlCode = runInformation.MdlMethod;
                runInformation.MdlMethod = MdlGenerator.UpdateMdlBufferPosition(
                    mdlCode, _methodBuilderRuntimePredictor.UseBufferPosition, SupportBufferSelector);
                InstrumentActivityRequestResult completeResult= _controlSoftware.CompleteMethodRunWithUserInput(InstrumentActivityListItem.RequestId, HotelViewModel.TraysUsedInMethod);
                
                if (runInformation.MethodModel != null)
                {
                    // Copies each rack tray's hotel position into the method model. Rack tray ids
                    // start at 1 and the model's tray list at index 0, so Id 1 updates Trays[0].
                    for (var i = 0; i < runInformation.RackTrays.Count; i++)
                    {
                        var id = runInformation.RackTrays[i].Id - 1;
                        ((Method)runInformation.MethodModel).Hotel.Trays[id].TrayPositionInHotel =
                            runInformation.RackTrays[i].TrayPositionInHotel;
                    }
                }
                
                // A failed completion is reported in the validation popup rather than as an
                // exception.
                if (completeResult.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    ValidationViewModel.HeaderText = (completeResult.ErrorText);
                    ValidationViewModel.IsOpen = true;
                }
            }
            // Runs whether or not the send happened, so bindings and the command reflect the
            // current request state.
            UpdateUserControls();
        }

        private bool ValidateStart(bool silent)
        {
            return ValidateRunName(silent);
        }

        /// <summary>
        /// Checks the typed password against the current Windows user before a published procedure
        /// may run.
        /// </summary>
        private bool CheckPassword()
        {
            return WindowsImpersonation.AuthenticateCurrentUser(Password, new NativeFunctionsWrapper(), _dialogService);
        }

        public void UpdateUserControls()
        {
            RaisePropertyChanged(() => Details);
            RaisePropertyChanged(() => MethodName );
            RaisePropertyChanged(() => IsBufferSelectionAllowed);
            RaisePropertyChanged(() => SelectedBuffer);
            HotelViewModel.UpdatePositioning();
            SendToInstrumentCommand.RaiseCanExecuteChanged();
        }

        private Guid? PublishedId
        {
            get { return InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun()?.PublishedVersionId; }
        }

        public string ReadyToStartButtonTooltip
        {
            get { return IsPublished ? (Password.Length > 0 ? "Ready to start" : "Please enter password") : "Ready to start"; }
        }

        /// <summary>
        /// Runs once. When called from Dispose, it releases the popup, the hotel view model and the
        /// password and clears their references before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    ValidationViewModel?.Dispose();
                    ValidationViewModel = null;
                    HotelViewModel?.Dispose();
                    HotelViewModel = null;
                    _password?.Dispose();
                    _password = null;
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
