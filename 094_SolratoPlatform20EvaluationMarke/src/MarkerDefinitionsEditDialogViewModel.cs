/*
 * Drives the curve-marker editing dialog, opening an edit session on the marker manager at
 * construction and ending it by committing, rolling back, or rolling back during disposal. Three
 * panels (marker list, open set, save set) share one active-panel field, and commands switch
 * between them. Marker definitions and saved sets are shown as lazily built, name-sorted
 * collections that are thrown away and rebuilt after each change, so the view re-reads them from
 * the manager. Destructive actions go through a Yes/No message box whose default button is the
 * negative choice.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.MarkerDefinitionsEditor.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.MarkerDefinitionsEditor.ViewModels
{
    /// <summary>
    /// ViewModel displaying a MarkerDefinitionsEditDialog.
    /// </summary>
    public class MarkerDefinitionsEditDialogViewModel : EvaluationToolViewModelBase
    {
        /// <summary>
        /// Limit on marker name length, checked when adding a marker and when saving a set; for
        /// example, a 31-character name is rejected with a warning formatted with this value.
        /// </summary>
        private const int MaxMarkerNameLength = 30;

        private readonly IMarkerDefinitionsEditorViewModelCallback _markerDefinitionsEditorViewModelCallback;
        /// <summary>
        /// Cache behind MarkerDefinitions, where null means it must be rebuilt from the manager on
        /// the next read. HasMarkerDefinitions reads this field directly, so it reports false until
        /// the view has read MarkerDefinitions at least once.
        /// </summary>
        private ObservableCollection<MarkerDefinitionViewModel> _markerDefinitions;
        private ObservableCollection<MarkerTemplateViewModel> _markerSets;
        private bool _isAddNewMarkerActive;
        private string _newMarkerName;
        private string _saveMarkerSetName;
        private Panels _activePanel;
        private MarkerTemplateViewModel _selectedOpenMarkerSetViewModel;
        private MarkerTemplateViewModel _selectedSaveMarkerSetViewModel;
        private string _saveMarkerSetDescription;
        /// <summary>
        /// Preview of the markers inside the set selected in the open-set panel, rebuilt whenever
        /// that selection changes.
        /// </summary>
        private ObservableCollection<MarkerDefinitionViewModel> _curveMarkersInSelectedOpenSet;
        private string _newMarkerDescription;
        private bool _disposed;

        /// <summary>
        /// Only one panel is active at a time; the field starts as Markers, the enum's zero value.
        /// </summary>
        private enum Panels
        {
            Markers,
            OpenSet,
            SaveSet,
        }

        private IDialogService DialogService { get; }

        private MarkerManager MarkerManager { get; }

        /// <summary>
        /// MarkerSetsModel supplies the sets listed in the dialog, while MarkerTemplatesModel is
        /// the one saved after a set is created or removed; the constructor receives them as
        /// separate arguments.
        /// </summary>
        private MarkerTemplatesModel MarkerSetsModel { get; }

        private MarkerTemplatesModel MarkerTemplatesModel { get; }

        public bool IsSaveSetActive
        {
            get
            {
                return _activePanel == Panels.SaveSet;
            }
        }

        public bool IsOpenSetActive
        {
            get
            {
                return _activePanel == Panels.OpenSet;
            }
        }

        public bool IsMarkersActive
        {
            get
            {
                return _activePanel == Panels.Markers;
            }
        }

        /// <summary>
        /// Apply-and-close and cancel are both hidden while IsLocked is true.
        /// </summary>
        public bool ApplyAndCloseVisible
        {
            get { return !IsLocked; }
        }

        public bool ShowCancelButton
        {
            get { return !IsLocked; }
        }

        public override ICommand CloseCommand { get; }

        public DelegateCommand ApplyAndCloseCommand { get; set; }
        public string NewMarkerName
        {
            get
            {
                return _newMarkerName;
            }

            set
            {
                if (_newMarkerName == value)
                {
                    return;
                }

                _newMarkerName = value;
                RaisePropertyChanged(() => NewMarkerName);
                // The add command requires a non-empty name, so its enablement is refreshed on
                // every name change.
                AddNewMarkerCommand.RaiseCanExecuteChanged();
            }
        }
        public string NewMarkerDescription
        {
            get
            {
                return _newMarkerDescription;
            }

            set
            {
                if (_newMarkerDescription == value)
                {
                    return;
                }

                _newMarkerDescription = value;
                RaisePropertyChanged(() => NewMarkerDescription);
            }
        }


        public ObservableCollection<MarkerDefinitionViewModel> MarkerDefinitions
        {
            get
            {
                if (_markerDefinitions != null)
                {
                    return _markerDefinitions;
                }

                _markerDefinitions = new ObservableCollection<MarkerDefinitionViewModel>();

                // Fills the cache from the manager's curve-marker definitions, each wired to
                // DefinitionMarkerRemove so its remove command calls back into this dialog.
                foreach (MarkerDefinitionModel markerDefinitionModel in MarkerManager.MarkerDefinitionsOfCurveMarkerType())
                {
                    _markerDefinitions.Add(new MarkerDefinitionViewModel(markerDefinitionModel, DefinitionMarkerRemove, GxPFeature));
                }

                // The returned collection is a name-sorted copy; for example, markers "b" and "a"
                // come back as "a", "b".
                _markerDefinitions = new ObservableCollection<MarkerDefinitionViewModel>(_markerDefinitions.OrderBy(i => i.Name));

                return _markerDefinitions;
            }
        }

        public string SaveMarkerSetName
        {
            get
            {
                return _saveMarkerSetName;
            }
            set
            {
                if (_saveMarkerSetName == value) return;
                _saveMarkerSetName = value;
                // Save-as needs a non-empty name, so its enablement is refreshed before the view
                // is notified.
                SaveAsMarkerSetCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => SaveMarkerSetName);
            }
        }

        public string SaveMarkerSetDescription
        {
            get
            {
                return _saveMarkerSetDescription;
            }
            set
            {
                if (_saveMarkerSetDescription != value)
                {
                    _saveMarkerSetDescription = value;
                    RaisePropertyChanged(() => SaveMarkerSetDescription);
                }
            }
        }

        public MarkerTemplateViewModel SelectedOpenMarkerSetViewModel
        {
            get
            {
                return _selectedOpenMarkerSetViewModel;
            }
            set
            {
                if (_selectedOpenMarkerSetViewModel == value) return;
                _selectedOpenMarkerSetViewModel = value;
                // Apply and replace both require a selected set, so their enablement follows the
                // selection.
                ApplyMarkersFromSelectedSetCommand.RaiseCanExecuteChanged();
                ReplaceMarkersFromSelectedSetCommand.RaiseCanExecuteChanged();

                // Builds the preview from the manager by set name; clearing the selection yields
                // an empty preview rather than null.
                var markerDefinitionViewModels = new ObservableCollection<MarkerDefinitionViewModel>();
                if (_selectedOpenMarkerSetViewModel != null)
                {
                    IEnumerable<MarkerDefinitionModel> curveMarkerDefinitionModels = MarkerManager.GetMarkersFromTemplate(_selectedOpenMarkerSetViewModel.Name);
                    foreach (MarkerDefinitionModel markerDefinitionModel in curveMarkerDefinitionModels)
                    {
                        // Preview items get a null remove action instead of
                        // DefinitionMarkerRemove.
                        markerDefinitionViewModels.Add(new MarkerDefinitionViewModel(markerDefinitionModel, null, GxPFeature));
                    }
                }

                CurveMarkersInSelectedOpenSet = new ObservableCollection<MarkerDefinitionViewModel>(markerDefinitionViewModels.OrderBy(i => i.Name));
            }
        }

        public MarkerTemplateViewModel SelectedSaveMarkerSetViewModel
        {
            get
            {
                return _selectedSaveMarkerSetViewModel;
            }
            set
            {
                if (_selectedSaveMarkerSetViewModel == value)
                {
                    return;
                }

                _selectedSaveMarkerSetViewModel = value;

                // Clearing the selection keeps whatever name and description were typed. Picking a
                // set copies its description and name into the save fields, and the name setter
                // then refreshes save-as enablement.
                if (_selectedSaveMarkerSetViewModel == null)
                {
                    return;
                }

                SaveMarkerSetDescription = _selectedSaveMarkerSetViewModel.Description;
                SaveMarkerSetName = _selectedSaveMarkerSetViewModel.Name;
            }
        }

        public ObservableCollection<MarkerTemplateViewModel> MarkerSets
        {
            get
            {
                if (_markerSets != null)
                {
                    return _markerSets;
                }

                _markerSets = new ObservableCollection<MarkerTemplateViewModel>();
                foreach (MarkerTemplateModel markerSetModel in MarkerSetsModel.MarkerTemplateModels)
                {
                    // Each set view model is wired to DefinitionSetRemove.
                    _markerSets.Add(new MarkerTemplateViewModel(markerSetModel, DefinitionSetRemove));
                }

                _markerSets = new ObservableCollection<MarkerTemplateViewModel>(_markerSets.OrderBy(i => i.Name));

                return _markerSets;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "View binding.")]
        public ObservableCollection<MarkerDefinitionViewModel> CurveMarkersInSelectedOpenSet
        {
            get
            {
                return _curveMarkersInSelectedOpenSet;
            }
        set
            {
                if (_curveMarkersInSelectedOpenSet == value)
                {
                    return;
                }

                _curveMarkersInSelectedOpenSet = value;
                RaisePropertyChanged(() => CurveMarkersInSelectedOpenSet);
            }
        }

        public bool IsAddNewMarkerActive
        {
            get
            {
                return _isAddNewMarkerActive;
            }
            set
            {
                if (_isAddNewMarkerActive == value)
                {
                    return;
                }

                _isAddNewMarkerActive = value;
                RaisePropertyChanged(() => IsAddNewMarkerActive);
            }
        }

        public DelegateCommand AddNewMarkerCommand { get; set; }

        public DelegateCommand RemoveAllMarkersCommand { get; set; }

        public DelegateCommand ShowAddMarkerDialog { get; set; }

        public DelegateCommand CancelAddMarkerDialog { get; set; }

        public DelegateCommand ShowAddSetDialog { get; set; }

        public DelegateCommand SaveAsMarkerSetCommand { get; set; }

        public DelegateCommand CancelAddSetDialog { get; set; }

        public DelegateCommand OpenSetCommand { get; set; }

        public DelegateCommand CancelOpenSetCommand { get; set; }

        public DelegateCommand ApplyMarkersFromSelectedSetCommand { get; set; }

        public DelegateCommand ReplaceMarkersFromSelectedSetCommand { get; set; }

        public MarkerDefinitionsEditDialogViewModel(MarkerManager markerManager, MarkerTemplatesModel markerTemplatesModel, MarkerTemplatesModel markerSetsModel, IDialogService dialogService, IMarkerDefinitionsEditorViewModelCallback markerDefinitionsEditorViewModelCallback, IGxPFeature gxPFeature)
            : base("Curve markers", EvaluationItemType.CurveMarkerDefinition, gxPFeature)
        {
            MarkerManager = markerManager;
            // Starts the edit session before anything else uses the manager; apply, close, discard
            // and dispose later commit or roll it back.
            MarkerManager.BeginDefinitionsEdits();

            MarkerTemplatesModel = markerTemplatesModel;
            MarkerSetsModel = markerSetsModel;
            DialogService = dialogService;
            _markerDefinitionsEditorViewModelCallback = markerDefinitionsEditorViewModelCallback;

            // Commands given a second delegate get enablement checks. Those that depend on state
            // are refreshed through RaiseCanExecuteChanged in property setters and in
            // RaiseMarkerDefinitionsChanged.
            CloseCommand = new DelegateCommand(CloseCommandHandler);
            ApplyAndCloseCommand = new DelegateCommand(ApplyAndCloseCommandHandler, CanExecuteApplyAndClose);
            RemoveAllMarkersCommand = new DelegateCommand(RemoveAllMarkers, CanExecuteRemoveAllMarkers);
            AddNewMarkerCommand = new DelegateCommand(AddNewMarkerDefinition, CanExecuteAddNewMarkerDefinition);
            // Adding a marker uses an inline form toggled by IsAddNewMarkerActive, while saving
            // and opening sets switch the whole active panel.
            ShowAddMarkerDialog = new DelegateCommand(() => IsAddNewMarkerActive = true);
            CancelAddMarkerDialog = new DelegateCommand(CancelNewMarkerDefinition);
            ShowAddSetDialog = new DelegateCommand(() => ChangeActivePanel(Panels.SaveSet));
            CancelAddSetDialog = new DelegateCommand(() => ChangeActivePanel(Panels.Markers));
            SaveAsMarkerSetCommand = new DelegateCommand(SaveAsMarkerTemplate, CanExecuteSaveAsMarkerTemplate);
            OpenSetCommand = new DelegateCommand(() => ChangeActivePanel(Panels.OpenSet));
            CancelOpenSetCommand = new DelegateCommand(() => ChangeActivePanel(Panels.Markers));
            ApplyMarkersFromSelectedSetCommand = new DelegateCommand(ApplyMarkersFromSelectedTemplate, IsSelectedMarkerTemplateNotNull);
            ReplaceMarkersFromSelectedSetCommand = new DelegateCommand(ReplaceMarkersFromSelectedTemplate, IsSelectedMarkerTemplateNotNull);
        }

        /// <summary>
        /// Removes a saved set by name after confirmation and writes the templates model right away
        /// rather than waiting for apply.
        /// </summary>
        public void DefinitionSetRemove(MarkerTemplateViewModel markerSetViewModel)
        {
            if (!GetConfirmationFromUser(Resources.MarkerDefinitionsEditDialogViewModel_RemoveSelectedMarkerTemplate_CONFIRM_REMOVE_MARKER_TEMPLATED_MESSAGE, "_Remove", "_Cancel"))
            {
                return;
            }

            MarkerManager.RemoveMarkerTemplate(markerSetViewModel.Name);
            MarkerTemplatesModel.Save();
            // Drops the cached set list and the selection so the view rebuilds both.
            RaiseMarkerTemplatesChanged();
        }

        /// <summary>
        /// Confirmation is asked only when some curve carries this marker; otherwise the marker is
        /// removed immediately.
        /// </summary>
        public void DefinitionMarkerRemove(MarkerDefinitionViewModel markerDefinitionViewModel)
        {
            if (markerDefinitionViewModel == null) { throw new ArgumentNullException("markerDefinitionViewModel"); }
            if (!ShouldPerformRemove(markerDefinitionViewModel.Model.Key))
            {
                return;
            }

            MarkerManager.RemoveMarkerDefinition(markerDefinitionViewModel.Model.Key);
            RaiseMarkerDefinitionsChanged();
        }

        /// <summary>
        /// All three flags are raised because a switch changes two of them at once; for example,
        /// Markers to SaveSet turns IsMarkersActive off and IsSaveSetActive on.
        /// </summary>
        private void ChangeActivePanel(Panels panel)
        {
            _activePanel = panel;

            RaisePropertyChanged(() => IsMarkersActive);
            RaisePropertyChanged(() => IsOpenSetActive);
            RaisePropertyChanged(() => IsSaveSetActive);
        }

        private bool CanExecuteAddNewMarkerDefinition()
        {
            return !string.IsNullOrEmpty(NewMarkerName);
        }

        private void CancelNewMarkerDefinition()
        {
            CloseAddMarkerDialog();
        }

        /// <summary>
        /// Resets the inline form; clearing NewMarkerName also disables the add command through its
        /// setter.
        /// </summary>
        private void CloseAddMarkerDialog()
        {
            NewMarkerName = "";
            NewMarkerDescription = "";
            IsAddNewMarkerActive = false;
        }

        private void AddNewMarkerDefinition()
        {
            // Trims before validation, so "  A " is checked and stored as "A"; a whitespace-only
            // name becomes empty and is rejected without a message.
            NewMarkerName = NewMarkerName.Trim();

            if (!ShouldAddMarkerDefinition())
            {
                return;
            }

            // The form closes only after a successful add; when a name is rejected, it stays open
            // with the typed values.
            MarkerManager.AddMarkerDefinition(NewMarkerName, NewMarkerDescription);

            RaiseMarkerDefinitionsChanged();

            CloseAddMarkerDialog();
        }

        /// <summary>
        /// Checks run in order: empty (silent), too long (warning with the limit), then a name that
        /// already exists in the manager (warning).
        /// </summary>
        private bool ShouldAddMarkerDefinition()
        {
            if (string.IsNullOrEmpty(NewMarkerName))
            {
                return false;
            }

            if (NewMarkerName.Length > MaxMarkerNameLength)
            {
                DialogService.ShowMessageBoxWarning(string.Format(CultureInfo.CurrentCulture, Resources.MarkerDefinitionsEditDialogViewModel_ShouldAddMarkerDefinition_MARKER_DEFINITION_NAME_TOO_LONG_MESSAGE, MaxMarkerNameLength));
                return false;
            }

            if (!MarkerManager.HasMarkerDefinitionName(NewMarkerName))
            {
                return true;
            }

            DialogService.ShowMessageBoxWarning(Resources.MarkerDefinitionsEditDialogViewModel_ShouldAddMarkerDefinition_MARKER_DEFINITION_ALREADY_EXSITS_MESSAGE);
            return false;
        }

        /// <summary>
        /// Short-circuits, so the dialog appears only when some curve uses the marker, and the
        /// result is then the user's answer.
        /// </summary>
        private bool ShouldPerformRemove(Guid markerKey)
        {
            return !MarkerManager.HasAnyCurveThisCurveMarker(markerKey) || GetConfirmationFromUser(Resources.MarkerDefinitionsEditDialogViewModel_ShouldPerformRemove_CONFIRM_REMOVE_ASSIGNED_MARKER_MESSAGE, "_Remove", "_Cancel");
        }

        private bool CanExecuteRemoveAllMarkers()
        {
            return HasMarkerDefinitions();
        }

        private bool CanExecuteApplyAndClose()
        {
            return HasChanges;
        }

        /// <summary>
        /// Asks up to twice: first a general confirmation, then a second one only if any curve
        /// marker is assigned to a curve. Cancelling either leaves all markers in place.
        /// </summary>
        private void RemoveAllMarkers()
        {
            if (!GetConfirmationFromUser(Resources.MarkerDefinitionsEditDialogViewModel_RemoveAllMarkers_CONFIRM_REMOVE_ALL_MARKERS_MESSAGE, "_Remove", "_Cancel"))
            {
                return;
            }

            if (!ShouldPerformRemoveAll())
            {
                return;
            }

            MarkerManager.RemoveAllCurveMarkerDefinitions();
            RaiseMarkerDefinitionsChanged();
        }

        private bool ShouldPerformRemoveAll()
        {
            return !MarkerManager.IsAnyCurveMarkerAssignedToAnyCurve() || GetConfirmationFromUser(Resources.MarkerDefinitionsEditDialogViewModel_ShouldPerformRemoveAll_CONFIRM_REMOVE_ALL_MARKERS_WHERE_ASSIGNED_EXISTS_MESSAGE, "_Remove", "_Cancel");
        }

        /// <summary>
        /// Based only on the cached list, so it reflects what the view last loaded.
        /// </summary>
        private bool HasMarkerDefinitions()
        {
            return _markerDefinitions != null && _markerDefinitions.Count > 0;
        }

        /// <summary>
        /// Save-as needs a name and at least one cached definition.
        /// </summary>
        private bool CanExecuteSaveAsMarkerTemplate()
        {
            return !string.IsNullOrEmpty(SaveMarkerSetName) && HasMarkerDefinitions();
        }

        /// <summary>
        /// Confirms overwriting when the name exists, rejects the save if any marker name is too
        /// long, replaces any set of that name, creates the set from the current definitions, saves
        /// the templates model, and returns to the marker panel. If a check fails, the save panel
        /// stays open.
        /// </summary>
        private void SaveAsMarkerTemplate()
        {
            if (!ShouldSaveMarkerTemplate())
            {
                return;
            }

            if (!CheckMarkerNameLengthsOk())
            {
                return;
            }

            // Overwriting is done as a remove followed by a create under the same name.
            if (MarkerManager.MarkerTemplateNameExists(SaveMarkerSetName))
            {
                MarkerManager.RemoveMarkerTemplate(SaveMarkerSetName);
            }

            MarkerManager.CreateNewMarkerTemplateFromCurrentMarkerDefinitions(SaveMarkerSetName, SaveMarkerSetDescription);
            MarkerTemplatesModel.Save();

            RaiseMarkerTemplatesChanged();

            ChangeActivePanel(Panels.Markers);
        }

        private bool CheckMarkerNameLengthsOk()
        {
            // Collects every name over the limit from the cached list, so the warning lists them
            // all, one per line, under the header.
            List<string> wrongNames = _markerDefinitions
                .Select(md => md.Name)
                .Where((name) => name.Length > MaxMarkerNameLength)
                .ToList();

            if (!wrongNames.Any())
            {
                return true;
            }

            string message = "Some marker names are too long. Max length is 30 characters." + Environment.NewLine +
                String.Join(Environment.NewLine, wrongNames);

            DialogService.ShowMessageBoxWarning(message);

            return false;
        }

        private bool ShouldSaveMarkerTemplate()
        {
            return !MarkerManager.MarkerTemplateNameExists(SaveMarkerSetName) || GetConfirmationFromUser(Resources.MarkerDefinitionsEditDialogViewModel_ShouldSaveMarkerTemplate_CONFIRM_OVERWRITE_MARKER_TEMPLATE_MESSAGE, "_Overwrite", "_Cancel");
        }

        /// <summary>
        /// Invalidates the cache instead of patching it, so the next read rebuilds and re-sorts
        /// from the manager; commands that depend on definitions or edits are refreshed too.
        /// </summary>
        private void RaiseMarkerDefinitionsChanged()
        {
            _markerDefinitions = null;

            RaisePropertyChanged(() => MarkerDefinitions);
            RaisePropertyChanged(() => HasChanges);

            SaveAsMarkerSetCommand.RaiseCanExecuteChanged();
            RemoveAllMarkersCommand.RaiseCanExecuteChanged();
            ApplyAndCloseCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Setting the selection to null also empties the open-set preview and disables apply and
        /// replace through that setter.
        /// </summary>
        private void RaiseMarkerTemplatesChanged()
        {
            _markerSets = null;
            SelectedOpenMarkerSetViewModel = null;

            RaisePropertyChanged(() => MarkerSets);
        }

        /// <summary>
        /// Returns true only for DialogResponse.Yes; any other response, including No, which is the
        /// default button, gives false.
        /// </summary>
        private bool GetConfirmationFromUser(string message, string yesButtonCaption, string noButtonCaption)
        {
            const DialogImage dialogImage = DialogImage.Question;

            DialogResponse dialogResponse = DialogService.ShowMessageBox(message, new DialogCommandButtonViewModel[]
                {
                    new DialogCommandButtonViewModel(yesButtonCaption, DialogResponse.Yes, isDefault:false),
                    new DialogCommandButtonViewModel(noButtonCaption, DialogResponse.No, isDefault: true)
                }, dialogImage);

            return dialogResponse == DialogResponse.Yes;
        }

        private bool IsSelectedMarkerTemplateNotNull()
        {
            return SelectedOpenMarkerSetViewModel != null;
        }

        /// <summary>
        /// Unlike ReplaceMarkersFromSelectedTemplate, existing definitions are not removed before
        /// the set is applied.
        /// </summary>
        private void ApplyMarkersFromSelectedTemplate()
        {
            MarkerManager.ApplyMarkersFromTemplate(SelectedOpenMarkerSetViewModel.Name);
            RaiseMarkerDefinitionsChanged();
            ChangeActivePanel(Panels.Markers);
        }

        /// <summary>
        /// Asks about replacing only when markers exist; reading MarkerDefinitions here builds the
        /// cache if needed. The assigned-marker check used by remove-all follows, and the
        /// definitions are cleared and the set applied only after both pass.
        /// </summary>
        private void ReplaceMarkersFromSelectedTemplate()
        {
            if (MarkerDefinitions.Count > 0 &&
                !GetConfirmationFromUser("All earlier markers will be replaced with the new set.", "_Replace all markers", "_Cancel"))
            {
                return;
            }

            if (!ShouldPerformRemoveAll())
            {
                return;
            }

            MarkerManager.RemoveAllCurveMarkerDefinitions();
            MarkerManager.ApplyMarkersFromTemplate(SelectedOpenMarkerSetViewModel.Name);
            RaiseMarkerDefinitionsChanged();
            ChangeActivePanel(Panels.Markers);
        }

        /// <summary>
        /// Reflects the manager's edit state, which is why the apply command is refreshed after
        /// each definition change.
        /// </summary>
        public override bool HasChanges
        {
            get
            {
                return MarkerManager.HasEdits;
            }
        }

        /// <summary>
        /// Discarding works the same as the close command: roll back, then request close.
        /// </summary>
        public override void CloseAndDiscardEdits()
        {
            CloseCommandHandler();
        }

        /// <summary>
        /// With edits, commits and notifies the callback; without edits, rolls back so the session
        /// still ends before the close request.
        /// </summary>
        private void ApplyAndCloseCommandHandler()
        {
            if (MarkerManager.HasEdits)
            {
                MarkerManager.CommitDefinitionsEdits();
                _markerDefinitionsEditorViewModelCallback.MarkerDefinitionEditsCommitted();
            }
            else
            {
                MarkerManager.RollbackDefinitionsEdits();
            }

            OnCloseRequested();
        }

        private void CloseCommandHandler()
        {
            MarkerManager.RollbackDefinitionsEdits();
            OnCloseRequested();
        }

        /// <summary>
        /// Rollback runs only while the manager reports it is editing, and the _disposed flag skips
        /// it on repeated calls; base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (MarkerManager.IsEditing)
                    {
                        MarkerManager.RollbackDefinitionsEdits();
                    }
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
