/*
 * Drives the pending-action screen where a user confirms a queued instrument activity before it
 * goes to the instrument. The constructor picks the request's default buffer position and writes
 * it into the method's MDL code. It also builds a runtime predictor and attaches it to the
 * request's estimates. Changing SelectedBuffer updates that predictor and rewrites its MDL, then
 * refreshes every queued run time. The send command checks the request state, resources, the
 * password for published procedures, and the run name dialog, in that order, before
 * SendToInstrument validates, stores the final MDL and completes the run. Most display properties
 * re-read the method run from the queue manager on each access, and the published name and details
 * open a new ControlService on every read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security;

using Solrato.Platform20.Control.Common.Components.BufferSelector;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.Models;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources.Components.PopupWindowWithTextView;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
    /// <summary>
    /// Serves both as a validating view model and as the data source for the buffer selector
    /// control, through IBufferSelectorViewModel.
    /// </summary>
    public class InstrumentActionPendingSeries1TrayPositionSelectionViewModel : ValidatingViewModel, IBufferSelectorViewModel
    {
        private readonly IControlSoftware _controlSoftware;
        private readonly AssayManager _assayManager;
        private readonly IDialogService _dialogService;
        //Always an instance of MethodBuilderRuntimePredictor now
        private readonly MethodBuilderRuntimePredictor _methodBuilderRuntimePredictor;
        /// <summary>
        /// Created lazily by SendToInstrumentCommand, so the first access builds it.
        /// </summary>
        private DelegateCommand _sendToInstrumentCommand;
        /// <summary>
        /// Guards Dispose so child view models and the password are released only once.
        /// </summary>
        private bool _isDisposed;
        private ShelfViewModel _viewTrayViewModel;
        /// <summary>
        /// Set once in the constructor from the current instrument type.
        /// </summary>
        public bool IsSolratoSeries1 { get; set; }
        /// <summary>
        /// Maps the instrument's selector option onto the configuration the selector control shows;
        /// None and any unlisted option fall back to a single buffer A.
        /// </summary>
        public BufferSelectionConfiguration BufferSelectionConfiguration
        {
            get
            {
                switch (_controlSoftware.Buffer.SelectorOption)
                {
                    case BufferSelectorOption.None:
                        return BufferSelectionConfiguration.A;
                    case BufferSelectorOption.Abc:
                        return BufferSelectionConfiguration.ABC;
                    case BufferSelectorOption.Ab:
                        return BufferSelectionConfiguration.AB;
                    case BufferSelectorOption.Abcd:
                        return BufferSelectionConfiguration.ABCD;
                    default:
                        return BufferSelectionConfiguration.A;
                }
            }
        }
        /// <summary>
        /// Reads and writes the predictor's buffer position, so the predictor, not a field here,
        /// holds the current choice.
        /// </summary>
        public BufferSelection SelectedBuffer
        {
            get
            {
                // A, B and C map one to one; any other position, None included, is reported as D,
                // which the setter turns back into None.
                switch (_methodBuilderRuntimePredictor.UseBufferPosition)
                {
                    case BufferPosition.A:
                        return BufferSelection.A;
                    case BufferPosition.B:
                        return BufferSelection.B;
                    case BufferPosition.C:
                        return BufferSelection.C;
                    default:
                        return BufferSelection.D;
                }
            }
            set
            {
                switch (value)
                {
                    case BufferSelection.D:
                        _methodBuilderRuntimePredictor.UseBufferPosition = BufferPosition.None;
                        break;
                    case BufferSelection.A:
                        _methodBuilderRuntimePredictor.UseBufferPosition = BufferPosition.A;
                        break;
                    case BufferSelection.B:
                        _methodBuilderRuntimePredictor.UseBufferPosition = BufferPosition.B;
                        break;
                    case BufferSelection.C:
                        _methodBuilderRuntimePredictor.UseBufferPosition = BufferPosition.C;
                        break;
                    default:
                        // Rejects any selection outside A to D instead of leaving the predictor
                        // unchanged.
                        throw new System.ArgumentOutOfRangeException(nameof(value), value, null);

                }
                // Must follow the assignment above because UpdateRunTimePredicator reads
                // UseBufferPosition to rebuild the MDL; only then are all queued run times
                // recomputed.
                UpdateRunTimePredicator();
                _controlSoftware.UpdateAllQueuedRunTimes();
            }
        }
        /// <summary>
        /// Adds the selection's underlying integer to the value of BufferPosition.A, so the result
        /// follows the declaration order of both enums rather than the explicit cases used in
        /// SelectedBuffer.
        /// </summary>
        public static BufferPosition BufferSelectionToBufferPosition(BufferSelection buffer)
        {
            return BufferPosition.A + (int)buffer;
        }

        /// <summary>
        /// Replacing the password changes the outcome of CanSendToInstrument for published
        /// procedures, which checks Password.Length.
        /// </summary>
        public SecureString Password
        {
            get { return _password; }
            set
            {
                _password = value;
                //a bit hacky but since I have commands I need to force an update
                SendToInstrumentCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Starts empty so Length checks in CanSendToInstrument and the tooltip work before the
        /// user types anything.
        /// </summary>
        private SecureString _password = new SecureString();

        /// <summary>
        /// Requires a current instrument on the control software, since its type is read here and
        /// again in the branch below.
        /// </summary>
        public InstrumentActionPendingSeries1TrayPositionSelectionViewModel(IInstrumentActivityQueuedRequest instrumentActivityListItem,
            IControlSoftware controlSoftware, AssayManager assayManager, IDialogService dialogService)
        {
            _controlSoftware = controlSoftware;
            _assayManager = assayManager;
            _dialogService = dialogService;

            IsSolratoSeries1 = _controlSoftware.Instrument.CurrentInstrument.Type.IsSeries1InstrumentType();
            // One popup serves both the missing run name message and error text returned when the
            // run is completed.
            ValidationViewModel = new PopupWindowWithTextViewModel(System.Windows.Controls.Primitives.PlacementMode.Right, false);
            // The only difference between the two branches is the flag passed to
            // SmallHotelViewModel, which matches IsSolratoSeries1.
            if (_controlSoftware.Instrument.CurrentInstrument.Type.IsSeries1InstrumentType())
            {
                HotelViewModel = new SmallHotelViewModel(instrumentActivityListItem, controlSoftware, true);
            }
            else
            {
                HotelViewModel = new SmallHotelViewModel(instrumentActivityListItem, controlSoftware, false);
            }
            // Assigned before the MDL lookup below, which reads the method run through this
            // property.
            InstrumentActivityListItem = instrumentActivityListItem;

            // The default position is chosen per request by the control software and seeds both
            // the MDL code and the predictor.
            var bufferPosition = _controlSoftware.GetDefaultBufferPositionForActivity(instrumentActivityListItem.RequestId);
            
            string methodCode = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun().MdlMethod;
            // The rewritten code is handed to the predictor; the stored MdlMethod is left
            // unchanged until SendToInstrument writes it.
            methodCode = MdlGenerator.UpdateMdlBufferPosition(methodCode, bufferPosition, SupportBufferSelector);
            
            // The context carries the instrument's current physical buffer position, while the
            // predictor's selected position is the default from above.
            _methodBuilderRuntimePredictor = new MethodBuilderRuntimePredictor(controlSoftware, new InstrumentActivityContext() {BufferPosition = _controlSoftware.Buffer.Position}, bufferPosition, methodCode);
            
            // Hooks the predictor into the request's estimates so runtime and consumption figures
            // follow later buffer changes.
            InstrumentActivityListItem.RuntimeAndConsumptionEstimates.RuntimePredictor = _methodBuilderRuntimePredictor;
            // Without a selector the request keeps the enum's default position instead of the
            // computed one.
            InstrumentActivityListItem.BufferPosition = SupportBufferSelector? bufferPosition : default(BufferPosition);
            
            // Runs the can-execute check once so IsPasswordEnabled is set, and the password
            // cleared if needed, before the view binds.
            SendToInstrumentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// True for any selector option other than the enum's default value.
        /// </summary>
        public bool SupportBufferSelector 
        {
            get
            {
                return _controlSoftware.Buffer.SelectorOption != default(BufferSelectorOption);
            }
        }

        /// <summary>
        /// Both conditions must hold: the MDL text contains the marker "!BufferSelection" and the
        /// request is still waiting for user action.
        /// </summary>
        public bool IsBufferSelectionAllowed
        {
            get
            {
                return InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun().MdlMethod.Contains(@"!BufferSelection") &&
                       InstrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired;
            }
        }

        /// <summary>
        /// Does nothing when the instrument has no selector; otherwise it stores the chosen
        /// position on the request and re-derives the predictor's MDL from the method run's stored
        /// MDL.
        /// </summary>
        private void UpdateRunTimePredicator()
        {
            if (SupportBufferSelector)
            {
                InstrumentActivityListItem.BufferPosition = BufferSelectionToBufferPosition(SelectedBuffer);
                
                var methodRun = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                string methodCode = methodRun.MdlMethod;
                _methodBuilderRuntimePredictor.MdlCode = MdlGenerator.UpdateMdlBufferPosition(methodCode, _methodBuilderRuntimePredictor.UseBufferPosition, SupportBufferSelector);
            }
        }

        /// <summary>
        /// Falls back to "Not specified" when the request, its estimates or the buffer name is null
        /// or empty.
        /// </summary>
        public string BufferBottleContent
        {
            get
            {
                if (string.IsNullOrEmpty(InstrumentActivityListItem?.RuntimeAndConsumptionEstimates?.BufferName))
                {
                    return "Not specified";
                }
                else
                {
                    return InstrumentActivityListItem.RuntimeAndConsumptionEstimates.BufferName;
                }
            }
        }

        /// <summary>
        /// Divides the stored volume by 1000 and truncates toward zero, so a value of 2999 shows as
        /// "2 ml"; only missing estimates produce "Not specified".
        /// </summary>
        public string BufferBottleVolume
        {
            get
            {
                if (InstrumentActivityListItem?.RuntimeAndConsumptionEstimates == null)
                {
                    return "Not specified";
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} ml", (int)(InstrumentActivityListItem.RuntimeAndConsumptionEstimates.BufferVolume / 1000d));
                }
            }
        }

        /// <summary>
        /// Same fallback rule as BufferBottleContent, applied to the water name.
        /// </summary>
        public string WaterBottleContent
        {
            get
            {
                if (string.IsNullOrEmpty(InstrumentActivityListItem?.RuntimeAndConsumptionEstimates?.WaterName))
                {
                    return "Not specified";
                }
                else
                {
                    return InstrumentActivityListItem.RuntimeAndConsumptionEstimates.WaterName;
                }
            }
        }

        /// <summary>
        /// Same conversion as BufferBottleVolume, so 1500 shows as "1 ml".
        /// </summary>
        public string WaterBottleVolume
        {
            get
            {
                if (InstrumentActivityListItem?.RuntimeAndConsumptionEstimates == null)
                {
                    return "Not specified";
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} ml", (int)(InstrumentActivityListItem.RuntimeAndConsumptionEstimates.WaterVolume / 1000d));
                }
            }
        }

        /// <summary>
        /// A run counts as named only when it has a folder id; a run name with an empty folder id
        /// still reads "Not defined".
        /// </summary>
        public string RunName
        {
            get
            {
                var methodRun = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                if (methodRun.FolderId != Guid.Empty)
                {
                    return methodRun.RunName;
                }
                else
                {
                    return "Not defined";
                }
            }
        }

        /// <summary>
        /// Uses the same folder id test as RunName and ValidateRunName, so the three stay
        /// consistent.
        /// </summary>
        public bool IsRunNameDefined
        {
            get
            {
                var methodRun = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                return methodRun.FolderId != Guid.Empty;
            }
        }

        public PopupWindowWithTextViewModel ValidationViewModel { get; private set; }

        /// <summary>
        /// Pre-fills a Run with a suggested name, and adds folder and description only when a
        /// folder already exists. It shows the save dialog and copies the user's choices back onto
        /// the method run. Returns false if the dialog is cancelled, leaving the method run
        /// untouched.
        /// </summary>
        private bool AskUserForRunName()
        {
            var InstrumentActivityParametersMethodRun = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
            //  Get run name.
            var runToSave = new Run
            {
                Name = InstrumentActivityContext.RunNameForDialog(InstrumentActivityParametersMethodRun, _assayManager.GetSecurityHandlerConnectionString()),
                Folder = InstrumentActivityParametersMethodRun.FolderId == Guid.Empty ? null : new Folder { FolderId = InstrumentActivityParametersMethodRun.FolderId },
                Description = InstrumentActivityParametersMethodRun.FolderId == Guid.Empty ? null : InstrumentActivityParametersMethodRun.Description
            };

            // The service is passed to the dialog and disposed when the dialog returns.
            using (var service = new ControlService(_assayManager.GetSecurityHandlerConnectionString()))
            {
                // The last argument tells the dialog whether the control software is in any
                // service mode.
                if (!_assayManager.SaveRunDialog(runToSave, service, _controlSoftware.ServiceMode != ServiceModeLevel.None))
                {
                    return false;
                }

                InstrumentActivityParametersMethodRun.RunName = runToSave.Name;
                InstrumentActivityParametersMethodRun.Description = runToSave.Description;
                // Storing the chosen folder id is what makes ValidateRunName pass in
                // SendToInstrument.
                InstrumentActivityParametersMethodRun.FolderId = runToSave.Folder.FolderId;
            
                // Notified inside the using block, after the method run fields change, so bindings
                // and the send command see the new name.
                RaisePropertyChanged(() => IsRunNameDefined);
                RaisePropertyChanged(() => RunName);
                SendToInstrumentCommand.RaiseCanExecuteChanged();
            }
            return true;
        }

        public IInstrumentActivityQueuedRequest InstrumentActivityListItem { get; set; }
        
        /// <summary>
        /// Mirrors the hotel view model's empty state.
        /// </summary>
        public bool NoPositionsInMethod
        {
            get { return HotelViewModel.IsEmpty; }
        }

        /// <summary>
        /// In silent mode it only reports failure; otherwise it also opens the validation popup
        /// with the message.
        /// </summary>
        private bool ValidateRunName(bool silent)
        {
            if (InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun().FolderId == Guid.Empty)
            {
                if (silent)
                {
                    return false;
                }

                ValidationViewModel.HeaderText = "The run name needs to be specified";
                ValidationViewModel.IsOpen = true;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Execution goes to CreateRunAndSendToInstrument and enablement to CanSendToInstrument.
        /// </summary>
        public DelegateCommand SendToInstrumentCommand
        {
            get
            {
                return _sendToInstrumentCommand ?? (_sendToInstrumentCommand = new DelegateCommand(CreateRunAndSendToInstrument, CanSendToInstrument));
            }
        }
        
        public HotelViewModelBase HotelViewModel { get; set; }
        
        /// <summary>
        /// Returns "Unsaved" for multi-step requests and for action types other than Mdl,
        /// MethodBuilder and Griffin; otherwise it returns the method template name when one is
        /// set.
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
                if (InstrumentActivityListItem.ActionType != RunTypeEnumeration.Mdl && 
                    InstrumentActivityListItem.ActionType != RunTypeEnumeration.MethodBuilder &&
                    InstrumentActivityListItem.ActionType != RunTypeEnumeration.Griffin)
                {
                    return methodName;
                }

                var methodRun = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                if (!string.IsNullOrEmpty(methodRun?.MethodTemplate?.Name))
                {
                    methodName = methodRun.MethodTemplate.Name;
                }

                return methodName;
            }
        }
        
        /// <summary>
        /// Depends on PublishedId, so every read queries the queue manager again.
        /// </summary>
        public bool IsPublished
        {
            get { return PublishedId != null; }
        }

        /// <summary>
        /// Published procedures show their name from the database; other runs show MethodName.
        /// </summary>
        public string MethodOrProcedureName
        {
            get
            {
                if (!IsPublished)
                {
                    return MethodName;
                }
                else
                {
                    return PublishedName;
                }
            }
        }

        /// <summary>
        /// Opens a ControlService with the security handler connection string on each read; returns
        /// null when there is no published version id.
        /// </summary>
        public string PublishedName
        {
            get
            {
                string publishedName = null;

                if (PublishedId != null)
                {
                    using (var service = new ControlService(_assayManager.GetSecurityHandlerConnectionString()))
                    {
                        publishedName = service.GetPublishedProcedureName(PublishedId.Value);
                    }
                }
                
                return publishedName;
            }
        }

        /// <summary>
        /// Formats the method run's published version number in the current culture; null when not
        /// published or when no method run is returned.
        /// </summary>
        public string PublishedVersion
        {
            get
            {
                string version = null;

                if (IsPublished)
                {
                var methodRun = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                    if (methodRun != null)
                    {
                        version = methodRun.PublishedVersionNumber.ToString(CultureInfo.CurrentCulture);
                    }
                }

                return version;
            }
        }

        /// <summary>
        /// Only Griffin, MethodBuilder, Mdl and Immobilization requests show a description; other
        /// types and a missing method run give an empty string.
        /// </summary>
        public string Details
        {
            get
            {
                string details = string.Empty;
                if ((InstrumentActivityListItem.ActionType == RunTypeEnumeration.Griffin) ||
                    (InstrumentActivityListItem.ActionType == RunTypeEnumeration.MethodBuilder) ||
                    (InstrumentActivityListItem.ActionType == RunTypeEnumeration.Mdl) ||
                    (InstrumentActivityListItem.ActionType == RunTypeEnumeration.Immobilization))
                {
                    var methodRun = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                    if (methodRun == null)
                    {
                        return details;
                    }
                    // Formatting with "{0}" yields the description text itself.
                    details = string.IsNullOrEmpty(methodRun.Description) ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0}", methodRun.Description);
                }
                return details;
            }
        }

        /// <summary>
        /// Published procedures get their description from the database for the run's version
        /// number, with a new service per read; others reuse Details.
        /// </summary>
        public string MethodOrProcedureDetails
        {
            get
            {
                string details = null;

                if (PublishedId != null)
                {
                    using (var service = new ControlService(_assayManager.GetSecurityHandlerConnectionString()))
                    {
                        var methodRun = InstrumentActivityListItem?.QueueManager.GetInstrumentActivityParametersMethodRun();
                        if (methodRun != null)
                        {
                            details = service.GetPublishedProcedureDescription(PublishedId.Value, methodRun.PublishedVersionNumber);
                        }
                    }
                }
                else
                {
                    details = Details;
                }
                
                return details;
            }
        }

        /// <summary>
        /// IsPreviewShown is derived from this value, so both notifications are raised together,
        /// and only when the reference actually changes.
        /// </summary>
        public ShelfViewModel ViewTrayViewModel
        {
            get
            {
                return _viewTrayViewModel;
            }
            set
            {
                if (_viewTrayViewModel != value)
                {
                    _viewTrayViewModel = value;
                    RaisePropertyChanged(() => ViewTrayViewModel);
                    RaisePropertyChanged(() => IsPreviewShown);
                }
            }
        }

        public bool IsPreviewShown
        {
            get
            {
                return (ViewTrayViewModel != null);
            }
        }

        /// <summary>
        /// Written as a side effect of CanSendToInstrument, not by the view.
        /// </summary>
        public bool IsPasswordEnabled { get; set; }

        /// <summary>
        /// Besides answering can-execute, it updates IsPasswordEnabled and empties the password
        /// whenever the request is not awaiting user action. Example: a published run in
        /// UserActionRequired with an empty password returns false; an unpublished one returns
        /// true.
        /// </summary>
        public bool CanSendToInstrument()
        {
            IsPasswordEnabled = InstrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired;
            RaisePropertyChanged(() => IsPasswordEnabled);
            if (!IsPasswordEnabled)
            {
                // Assigns the field directly, bypassing the Password setter, which would otherwise
                // call RaiseCanExecuteChanged from inside the can-execute check.
                _password = new SecureString();
                RaisePropertyChanged(() => Password);
            }
            return InstrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired &&
                   (!IsPublished || Password.Length > 0);
        }

        /// <summary>
        /// Checks run in order: request state, available resources, password for published
        /// procedures, then the run name dialog. Any failing check before the dialog returns early,
        /// so IsBufferSelectionAllowed is notified only once the dialog has been reached.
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

            if (IsPublished && !CheckPassword())
            {
                return;
            }
            
            if (AskUserForRunName())
            {
                SendToInstrument();
            }
            RaisePropertyChanged(() => IsBufferSelectionAllowed);
        }
        
        /// <summary>
        /// Validates the run name with a visible message and asks the control software whether the
        /// current chip is acceptable. It then stores the MDL with the chosen buffer position and
        /// completes the method run with the trays used. UpdateUserControls runs whether or not
        /// validation passed.
        /// </summary>
        public void SendToInstrument()
        {
            var InstrumentActivityParametersMethodRun = InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
            if (ValidateStart(false) && _controlSoftware.ValidateCurrentChipIsOk(InstrumentActivityParametersMethodRun.AllowStartWithoutChip))
            {
                string methodCode = InstrumentActivityParametersMethodRun.MdlMethod;
                // This is the point where the buffer choice is written permanently into the method
                // run's MDL.
                InstrumentActivityParametersMethodRun.MdlMethod = MdlGenerator.UpdateMdlBufferPosition(methodCode, _methodBuilderRuntimePredictor.UseBufferPosition, SupportBufferSelector);

                // Completion receives the trays the hotel view model reports as used in the
                // method.
                var result = _controlSoftware.CompleteMethodRunWithUserInput(InstrumentActivityListItem.RequestId, HotelViewModel.TraysUsedInMethod);

                if (InstrumentActivityParametersMethodRun.MethodModel != null)
                {
                    // Copies each rack tray's hotel position into the method model; rack tray ids
                    // are treated as one-based, so id 1 updates Trays[0].
                    for (int j = 0; j < InstrumentActivityParametersMethodRun.RackTrays.Count; j++)
                    {
                        int id = InstrumentActivityParametersMethodRun.RackTrays[j].Id - 1;
                        ((Solrato.Platform20.Common.MethodBuilderModel.Models.Method)InstrumentActivityParametersMethodRun.MethodModel).Hotel.Trays[id].TrayPositionInHotel = InstrumentActivityParametersMethodRun.RackTrays[j].TrayPositionInHotel;
                    }
                }

                // Only the Error result type surfaces its text in the popup; other results leave
                // the popup closed.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    ValidationViewModel.HeaderText = result.ErrorText;
                    ValidationViewModel.IsOpen = true;
                }
            }
            UpdateUserControls();
        }
        
        /// <summary>
        /// Combines checks with &amp;= so further conditions can be added; at present only the run
        /// name is checked.
        /// </summary>
        private bool ValidateStart(bool silent)
        {
            bool isValid = true;

            isValid &= ValidateRunName(silent);
            
            return isValid;
        }

        /// <summary>
        /// Authenticates the current Windows user with the entered password; the dialog service is
        /// passed along to the authentication call.
        /// </summary>
        private bool CheckPassword()
        {
            return WindowsImpersonation.AuthenticateCurrentUser(Password, new NativeFunctionsWrapper(), _dialogService);
        }

        /// <summary>
        /// Re-publishes the properties that depend on the method run and request state, refreshes
        /// hotel positioning and re-evaluates the send command.
        /// </summary>
        public void UpdateUserControls()
        {
            RaisePropertyChanged(() => Details);
            RaisePropertyChanged(() => MethodName);
            RaisePropertyChanged(() => IsBufferSelectionAllowed);
            RaisePropertyChanged(() => SelectedBuffer);
            HotelViewModel.UpdatePositioning();
            SendToInstrumentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Null when the queue manager returns no method run or when the run has no published
        /// version.
        /// </summary>
        private Guid? PublishedId
        {
            get { return InstrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun()?.PublishedVersionId; }
        }

        /// <summary>
        /// Prompts for the password only for published procedures while the password is empty.
        /// </summary>
        public string ReadyToStartButtonTooltip
        {
            get
            {
                return IsPublished && Password.Length == 0 ? "Please enter password" : "Ready to start";
            }
        }

        /// <summary>
        /// Disposes the popup, hotel view model and password once and clears the references; the
        /// base Dispose is called on every call.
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
