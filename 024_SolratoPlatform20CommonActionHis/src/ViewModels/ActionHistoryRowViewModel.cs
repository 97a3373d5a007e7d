/*
 * Represents one row of the action history list, whose fields are filled in by the code that
 * builds the row. Its methods turn the row's ItemType into navigation targets for opening the
 * item, its folders or related dialogs. Separate switches map the type to evaluation, selection
 * and control targets, and a fourth picks a folder target that also depends on IsRegulated. Open
 * methods first ask the action history navigator whether the target application is installed and
 * show an error otherwise. Allow methods ask the application navigator whether the user may
 * navigate there. Chip and checkpoint views load data through the action history service and show
 * it in a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Solrato.Platform20.Common.ActionHistory.Interfaces;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.Instrument.Models;
using Solrato.Platform20.Common.Instrument.ViewModels;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

using JetBrains.Annotations;

using NavigationTarget = Solrato.Platform20.Common.SecurityManagement.Navigation.NavigationTarget;

namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
    /// <summary>
    /// Only IsDetailsExpanded raises a change notice; changes to the other settable properties
    /// after binding are not seen by the view.
    /// </summary>
    public class ActionHistoryRowViewModel : PropertyChangedNotifier
    {
        private readonly IActionHistoryNavigator _navigator;
        private readonly INavigator _applicationNavigator;
        private readonly IDialogService _dialogService;
        private readonly IActionHistoryService _actionHistoryService;
        private bool _isDetailsExpanded;
        /// <summary>
        /// Set by the creator; when false, the row can never be opened in Control and the run
        /// tooltip names the instrument type.
        /// </summary>
        private readonly bool _isAcceptedInstrumentTypeForRunsInControlSoftware;

        public DelegateCommand ToggleExpandDetailsCommand { get; }

        public bool IsDetailsExpanded
        {
            get { return _isDetailsExpanded; }
            set
            {
                // Comparing first keeps a set that changes nothing from raising a change notice.
                if (_isDetailsExpanded != value)
                {
                    _isDetailsExpanded = value;
                    RaisePropertyChanged(() => IsDetailsExpanded);
                }
            }
        }

        public string ActionHistoryListItemType { get; set; }
        public string Name { get; set; }
        public Guid ItemId { get; set; }
        public AuditResultItemType ItemType { get; set; }
        public AuditEventResultType EventType { get; set; }
        public string EventTypeText { get; set; }
        public DateTime Time { get; set; }
        public string BeforeValue { get; set; }
        public string AfterValue { get; set; }
        public Guid? BeforeFolderId { get; set; }
        public Guid? AfterFolderId { get; set; }
        public string BeforeFolderPath { get; set; }
        public string AfterFolderPath { get; set; }
        public string IdentityName { get; set; }
        public string IdentityId { get; set; }
        public string InstrumentName { get; set; }
        public string InstrumentTypeAsString { get; set; }
        public InstrumentType? InstrumentType { get; set; }
        public RunType RunType { get; set; }
        public string ChipName { get; set; }
        public List<DetailsViewModel> DetailsItems { get; set; }
        public Chip Chip { get; set; }
        public Chip UnDockedChip { get; set; }
        public bool IsRegulated { get; set; }
        /// <summary>
        /// False both when the menu list is null and when it is empty.
        /// </summary>
        public bool HasActions => ActionMenuItems != null && ActionMenuItems.Count > 0;
        public List<ActionHistoryActionMenuItem> ActionMenuItems { get; set; }

        /// <summary>
        /// Example: name "ab" and id "7" give "ab (7)"; a null part becomes empty text, so the
        /// brackets always appear.
        /// </summary>
        public string IdentityFullName => IdentityName + " (" + IdentityId + ")";
        /// <summary>
        /// Example: "X" with type "T" gives "X (T)", while a null or empty type text gives just
        /// "X".
        /// </summary>
        public string InstrumentNameAndType => InstrumentName + (string.IsNullOrEmpty(InstrumentTypeAsString) ? "" : " (" + InstrumentTypeAsString + ")");
        /// <summary>
        /// Recomputed on every read and throws if DetailsItems is null.
        /// </summary>
        public string DetailsString => GetDetailsString();

        public ActionHistoryRowViewModel(IActionHistoryNavigator navigator,
                                         INavigator applicationNavigator,
                                         IDialogService dialogService,
                                         IActionHistoryService actionHistoryService,
                                         bool isAcceptedInstrumentTypeForRunsInControlSoftware)
        {
            _navigator = navigator;
            _applicationNavigator = applicationNavigator;
            _dialogService = dialogService;
            _actionHistoryService = actionHistoryService;
            ToggleExpandDetailsCommand = new DelegateCommand(ToggleIsDetailsExpanded);
            _isAcceptedInstrumentTypeForRunsInControlSoftware = isAcceptedInstrumentTypeForRunsInControlSoftware;
        }

        /// <summary>
        /// Joins each detail as "Title: Text" with a newline between entries. Example: items (A, 1)
        /// and (B, 2) give "A: 1\nB: 2", and an empty list gives an empty string. The first entry
        /// always contains ": ", so every later entry takes the newline branch.
        /// </summary>
        public string GetDetailsString()
        {
            var detailString = string.Empty;
            foreach (var details in DetailsItems)
            {
                if (string.IsNullOrEmpty(detailString))
                {
                    detailString = detailString + details.Title + ": " + details.Text;
                }
                else
                {
                    detailString = detailString + "\n" + details.Title + ": " + details.Text;
                }
            }

            return detailString;
        }

        /// <summary>
        /// If the Evaluation application is missing, shows an error and returns without navigating.
        /// Otherwise it opens the item, but the target mapping throws for folders and other
        /// unmapped types.
        /// </summary>
        public void OpenInEvaluation()
        {
            if (!_navigator.IsApplicationInstalled(SolratoInsightApplicationType.Evaluation))
            {
                _dialogService.ShowMessageBoxError("It is not possible to perform the requested action:" + Environment.NewLine + "Solrato Insight Evaluation software is not installed.");
                return;
            }

            _navigator.NavigateToEvaluationItem(GetEvaluationNavigationTarget(), ItemId);
        }

        /// <summary>
        /// Throws for unsupported item types, because the target mapping runs before the permission
        /// check.
        /// </summary>
        public bool AllowOpenInEvaluation()
        {
            // Only IsRegulated counts for the permission check (the run types know no screening run).
            return RunType != null ? _applicationNavigator.IsNavigationAllowed(GetEvaluationNavigationTarget(), IsRegulated) : _applicationNavigator.IsNavigationAllowed(GetEvaluationNavigationTarget(), IsRegulated);
        }

        /// <summary>
        /// Maps the item type to the target opened in Evaluation; folders and every other type
        /// throw InvalidOperationException.
        /// </summary>
        private NavigationTarget GetEvaluationNavigationTarget()
        {
            switch (ItemType)
            {
                case AuditResultItemType.Run:
                {
                    return NavigationTarget.Run;
                }

                case AuditResultItemType.Evaluation:
                {
                    return NavigationTarget.Evaluation;
                }

                case AuditResultItemType.Method:
                {
                    return NavigationTarget.Method;
                }

                case AuditResultItemType.PublishedProcedure:
                {
                    return NavigationTarget.Procedure;
                }

                default:
                    throw new InvalidOperationException("Item Type " + ItemType + " not supported");
            }
        }

        /// <summary>
        /// Unlike OpenInControl and OpenInEvaluation, this navigates without checking that the
        /// target application is installed. Runs and methods go through the Control call,
        /// procedures through the general call and evaluations through the Evaluation call.
        /// </summary>
        public void SelectItem()
        {
            switch (ItemType)
            {
                case AuditResultItemType.Run:
                {
                    _navigator.NavigateToControlItem(GetSelectionNavigationTarget(), ItemId);
                    break;
                }

                case AuditResultItemType.PublishedProcedure:
                {
                    _navigator.NavigateToItem(GetSelectionNavigationTarget(), ItemId);
                    break;
                }

                case AuditResultItemType.Method:
                {
                    _navigator.NavigateToControlItem(GetSelectionNavigationTarget(), ItemId);
                    break;
                }

                case AuditResultItemType.Evaluation:
                {
                    _navigator.NavigateToEvaluationItem(GetSelectionNavigationTarget(), ItemId);
                    break;
                }

                default:
                {
                    // Folder rows and any other type open the after folder, and nothing happens if
                    // AfterFolderId is null.
                    OpenAfterFolder();
                    break;
                }
            }
        }

        /// <summary>
        /// Covers the same four types as the explicit cases in SelectItem, so its throwing default
        /// is not reached from there.
        /// </summary>
        private NavigationTarget GetSelectionNavigationTarget()
        {
            switch (ItemType)
            {
                case AuditResultItemType.Run:
                {
                    return NavigationTarget.RunSelection;
                }

                case AuditResultItemType.PublishedProcedure:
                {
                    return NavigationTarget.ProcedureSelection;
                }

                case AuditResultItemType.Method:
                {
                    return NavigationTarget.MethodSelection;
                }

                case AuditResultItemType.Evaluation:
                {
                    return NavigationTarget.EvaluationSelection;
                }

                default:
                    throw new InvalidOperationException("Item Type " + ItemType + " not supported");
            }
        }

        /// <summary>
        /// Follows the same installed-check pattern as OpenInEvaluation, but for the Control
        /// application.
        /// </summary>
        public void OpenInControl()
        {
            if (!_navigator.IsApplicationInstalled(SolratoInsightApplicationType.Control))
            {
                _dialogService.ShowMessageBoxError("It is not possible to perform the requested action:" + Environment.NewLine + "Solrato Insight Control software is not installed.");
                return;
            }

            _navigator.NavigateToControlItem(GetControlNavigationTarget(), ItemId);
        }

        /// <summary>
        /// Refused outright for unsupported instrument types and refused while any detail item is
        /// Running. Otherwise the application navigator decides.
        /// </summary>
        public bool AllowOpenInControl()
        {
            if (!_isAcceptedInstrumentTypeForRunsInControlSoftware)
            {
                return false;
            }

            // Throws if DetailsItems is null, whereas the tooltip checks for null first.
            bool isRunning = DetailsItems.Any(i => i.State == RunState.Running);
            // Both branches make the same call, so RunType has no effect on the result.
            return RunType != null ? !isRunning && _applicationNavigator.IsNavigationAllowed(GetControlNavigationTarget(), IsRegulated) : !isRunning && _applicationNavigator.IsNavigationAllowed(GetControlNavigationTarget(), IsRegulated);
        }

        private NavigationTarget GetControlNavigationTarget()
        {
            switch (ItemType)
            {
                case AuditResultItemType.Run:
                {
                    return NavigationTarget.Run;
                }

                case AuditResultItemType.Evaluation:
                {
                    return NavigationTarget.Evaluation;
                }

                case AuditResultItemType.Method:
                {
                    return NavigationTarget.Method;
                }

                case AuditResultItemType.PublishedProcedure:
                {
                    return NavigationTarget.Procedure;
                }

                default:
                    throw new InvalidOperationException("Item Type " + ItemType + " not supported");
            }
        }

        public void OpenBeforeFolder()
        {
            if (BeforeFolderId.HasValue)
            {
                _navigator.NavigateToItem(GetFolderNavigationTarget(), BeforeFolderId.Value);
            }
        }

        public void OpenAfterFolder()
        {
            if (AfterFolderId.HasValue)
            {
                // A folder row opens the folder itself (ItemId) rather than its parent, but
                // AfterFolderId must still have a value or nothing happens.
                _navigator.NavigateToItem(GetFolderNavigationTarget(), ItemType == AuditResultItemType.Folder ? ItemId : AfterFolderId.Value);
            }
        }

        public bool AllowOpenFolder()
        {
            // Cannot throw for any item type, because the folder mapping has a default case.
            return RunType != null ? _applicationNavigator.IsNavigationAllowed(GetFolderNavigationTarget(), IsRegulated) : _applicationNavigator.IsNavigationAllowed(GetFolderNavigationTarget(), IsRegulated);
        }

        /// <summary>
        /// Example: a regulated folder row maps to ProcedureFolder and a non-regulated one to
        /// Folder, while a published procedure maps to ProcedureFolder whatever IsRegulated is.
        /// </summary>
        private NavigationTarget GetFolderNavigationTarget()
        {
            switch (ItemType)
            {
                case AuditResultItemType.Folder:
                {
                    return IsRegulated ? NavigationTarget.ProcedureFolder : NavigationTarget.Folder;
                }

                case AuditResultItemType.PublishedProcedure:
                {
                    return NavigationTarget.ProcedureFolder;
                }

                case AuditResultItemType.Method:
                {
                    return NavigationTarget.MethodFolder;
                }

                // Runs and evaluations use the general folder target.
                default:
                    return NavigationTarget.Folder;
            }
        }

        public void ViewChipInfo()
        {
            ViewChipInfo(Chip);
        }

        public void ViewUnDockedChipInfo()
        {
            ViewChipInfo(UnDockedChip);
        }

        /// <summary>
        /// Loads the chip's immobilization histories first, because they decide which chip version
        /// is loaded and are also shown in the dialog. Throws if chip is null, so Chip or
        /// UnDockedChip must be set first.
        /// </summary>
        private void ViewChipInfo(Chip chip)
        {
            // This empty chip is replaced by the result of either branch below.
            var chipWithTemplateAndSpots = new Chip();
            var activityHistories = _actionHistoryService.GetImmobilizationActivityHistoriesByChipId(chip.ChipId);

            // Only an immobilization run with at least one recorded history takes the next
            // version; a null RunType or an empty history list uses the chip's own version.
            if (activityHistories.Count > 0 &&
                RunType != null &&
                RunType.ApplicationType == RunTypeEnumeration.Immobilization)
            {
                // Example: a chip at version 3 loads version 4 with its spots.
                var chipVersion = chip.ChipVersion + 1;
                chipWithTemplateAndSpots = _actionHistoryService.GetChipWithChipSpotsAndSpots(chip.ChipId, chipVersion);
            }
            else
            {
                chipWithTemplateAndSpots = _actionHistoryService.GetChipWithChipSpotsAndSpots(chip.ChipId, chip.ChipVersion);
            }

            var model = new ChipInfoModel(chipWithTemplateAndSpots, activityHistories, InstrumentType);
            var vm = new ChipInfoViewModel(model);
            _dialogService.ShowModalDialog(vm);
        }

        /// <summary>
        /// Looks up the checkpoint by this row's ItemId and shows it modally, wrapped in a result
        /// view model inside a dialog view model.
        /// </summary>
        public void ViewImmobilizationCheckpoint()
        {
            var immobilizationCheckpoint = _actionHistoryService.GetImmobilizationCheckpoint(ItemId);
            var vm = new ImmobilizationCheckpointResultDialogViewModel(new ImmobilizationCheckpointResultViewModel(immobilizationCheckpoint));
            _dialogService.ShowModalDialog(vm);
        }

        /// <summary>
        /// Gives the reason text for a disabled action, chosen by item type; folders and other
        /// types get null, so no tooltip is shown.
        /// </summary>
        [CanBeNull]
        public string GetDisabledActionTooltip()
        {
            switch (ItemType)
            {
                case AuditResultItemType.Method:
                {
                    return "GxPusers may not access non-regulated methods";
                }

                case AuditResultItemType.PublishedProcedure:
                {
                    return "Procedure management is only available for GxPdevelopers";
                }

                case AuditResultItemType.Run:
                {
                    // Checks run in the same order as AllowOpenInControl: unsupported instrument
                    // type, then running state, then the permission message as the fallback.
                    if (!_isAcceptedInstrumentTypeForRunsInControlSoftware)
                    {
                        // A null or empty type text leaves empty brackets in the message.
                        return string.Format(CultureInfo.CurrentCulture, "Runs from this instrument type ({0}) are not supported", InstrumentTypeAsString);
                    }

                    // A row without details falls through to the permission message instead of
                    // throwing.
                    if (DetailsItems.IsNotNull() &&
                        DetailsItems.Any(i => i.State == RunState.Running))
                    {
                        return "The selected run is still running and cannot be opened in the Control software";
                    }

                    return "GxPusers may not access non-regulated runs";
                }

                case AuditResultItemType.Evaluation:
                {
                    return "GxPusers may not access non-regulated evaluations";
                }

                default:
                    return null;
            }
        }

        #region toggle details

        private void ToggleIsDetailsExpanded()
        {
            // Goes through the property setter so the change notice is raised.
            IsDetailsExpanded = !IsDetailsExpanded;
        }

        #endregion
    }
}
