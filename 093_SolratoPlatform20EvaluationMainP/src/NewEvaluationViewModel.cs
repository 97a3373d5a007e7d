/*
 * Runs a two-step flow for starting an evaluation: runs are picked in a SelectRunsViewModel, then
 * a method in a SelectMethodViewModel, and both children share one CreateNewEvaluationSelection
 * that reports changes back here through the callback interfaces. Changing CreationStep swaps the
 * shown child view model, refreshes its folder tree and re-raises the derived availability flags
 * that the view binds to. OpenRuns serves the open command, the double-click requests and the
 * method-open request. It checks resources, permissions and run compatibility, then hands the runs
 * to IOpenItemCallback with a published procedure, a template id or a predefined method file, or
 * it moves one step forward or back when opening is not yet possible. A selected regulated (GxP)
 * run makes opening available without a method. The child view models are disposed together with
 * this one.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.MainBusiness.Models;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    /// <summary>
    /// Passes itself to the selection and to both children as their callback, so their selection,
    /// open and tab events all come back into the methods below.
    /// </summary>
    public sealed class NewEvaluationViewModel : ValidationBase, IRunBrowseViewModelCallback, IEvaluationMethodSelectionCallback, ICreateNewSelectionCallback, ILoadPredefinedMethodsArchiveInServiceModeCallback
    {
        private readonly IOpenItemCallback _openCallback;
        /// <summary>
        /// Assigned directly in the constructor rather than through CreationStep, so the setter's
        /// deselect, refresh and notification steps do not run while the children are still being
        /// built.
        /// </summary>
        private CreationStep _creationStep;
        private readonly AssayManager _assayManager;
        private readonly IDialogService _dialogService;
        private readonly SolratoSessionInfo _session;
        private readonly OpenItemGxPValidator _openItemGxPValidator;

        private readonly bool _isGxPMode;
        private readonly GxPItemsMode _gxPItemsMode;
        private readonly IServiceModeManager _serviceModeManager;

        private readonly SelectRunsViewModel _selectRunsViewModel;
        private readonly SelectMethodViewModel _selectMethodViewModel;

        /// <summary>
        /// Holds the selected runs and the selected method. It is read by every availability flag
        /// and by OpenRuns.
        /// </summary>
        private readonly CreateNewEvaluationSelection _selection;
        private object _selectedViewModel;
        private object _selectedEvaluationTemplateInfoPanelViewModel;
        private bool _disposed;

        #region constructor

        public NewEvaluationViewModel(IOpenItemCallback openCallback, AssayManager assayManager, IDialogService dialogService, IProgressService progressService, SolratoSessionInfo session, IServiceModeManager serviceModeManager, PredefinedMethodFileSaver methodSaver, PredefinedMethodFileReader methodFileReader,  IRefreshTreeCallback refreshTreeCallback, IFeatureManager featureManager, OpenItemGxPValidator openItemGxPValidator, bool isGxPMode, GxPItemsMode gxPItemsMode)
        {
            _openCallback = openCallback;
            _assayManager = assayManager;
            _dialogService = dialogService;
            _session = session;
            _openItemGxPValidator = openItemGxPValidator;
            _isGxPMode = isGxPMode;
            _gxPItemsMode = gxPItemsMode;
            _serviceModeManager = serviceModeManager;
            // Created before the children because both receive it in their constructors.
            _selection = new CreateNewEvaluationSelection(this);
            _selectRunsViewModel = new SelectRunsViewModel(_selection, _assayManager, dialogService, progressService, session, serviceModeManager,this, refreshTreeCallback, gxPItemsMode, this);
            _selectMethodViewModel = new SelectMethodViewModel(_selection, _assayManager, dialogService, progressService, session, serviceModeManager, methodSaver, methodFileReader, this, refreshTreeCallback, _openCallback, featureManager, gxPItemsMode);
            InfoPanelViewModel = new InfoPanelViewModel("Selected runs in order");
            _creationStep = CreationStep.SelectRuns;
            // Goes through the setter, so the run folder tree is refreshed once during
            // construction.
            SelectedViewModel = _selectRunsViewModel;
            OpenCommand = new DelegateCommand(OpenRuns);
        }

        

        #endregion

        public DelegateCommand OpenCommand { get; }

        public bool IsRunSelected => _selection.AnyRunSelected();

        public bool IsAnyGxPRunSelected => _selection.IsAnyGxPRunSelected;

        public bool IsEvaluationMethodSelected => _selection.SelectedMethod != null;

        /// <summary>
        /// Example: two non-GxP runs and no method give false, because the second branch needs a
        /// method. Adding any GxP run gives true whether or not a method is selected.
        /// </summary>
        public bool IsOpenCommandAvailable => IsAnyGxPRunSelected || (IsRunSelected && !IsAnyGxPRunSelected && IsEvaluationMethodSelected);

        /// <summary>
        /// Offered only in the run step, when opening is not yet possible and the selected runs are
        /// all non-GxP.
        /// </summary>
        public bool IsSelectMethodCommandAvailable => CreationStep == CreationStep.SelectRuns && !IsOpenCommandAvailable && IsRunSelected && !IsAnyGxPRunSelected;

        public bool IsSelectRunCommandAvailable => CreationStep == CreationStep.SelectMethod && !IsOpenCommandAvailable;

        /// <summary>
        /// Hidden in GxpOnly mode and whenever a GxP run is selected, since GxP runs open without a
        /// chosen method.
        /// </summary>
        public bool IsSelectedEvaluationMethodPanelVisible => _gxPItemsMode != GxPItemsMode.GxpOnly && !IsAnyGxPRunSelected;

        public bool IsSelectEvaluationMethodNavigationVisible => _gxPItemsMode != GxPItemsMode.GxpOnly;

        public bool IsSelectEvaluationMethodNavigationEnabled => IsRunSelected && !IsAnyGxPRunSelected;

        public CreationStep CreationStep
        {
            get => _creationStep;
            set
            {
                // Returning early on an unchanged value also skips the busy cursor and the
                // deselection below.
                if (_creationStep == value)
                {
                    return;
                }
                BusyMouseCursor.Show();
                _creationStep = value;
                // Going back to the run step clears the method. Non-GxP runs therefore need a
                // method picked again before IsOpenCommandAvailable becomes true.
                if (_creationStep == CreationStep.SelectRuns)
                {
                    _selection.DeselectMethod();
                }
                // ShowViewForStep assigns SelectedViewModel, and that setter refreshes the folder
                // tree of the new view.
                ShowViewForStep();
                RaisePropertyChanged(() => CreationStep);
                RaisePropertyChanged(() => IsOpenCommandAvailable);
                RaisePropertyChanged(() => IsSelectMethodCommandAvailable);
                RaisePropertyChanged(() => IsSelectRunCommandAvailable);
                RaisePropertyChanged(() => IsSelectEvaluationMethodNavigationVisible);
                RaisePropertyChanged(() => IsSelectEvaluationMethodNavigationEnabled);
                RaisePropertyChanged(() => IsSelectedEvaluationMethodPanelVisible);
            }
        }

        public object SelectedViewModel
        {
            get => _selectedViewModel;
            private set
            {
                _selectedViewModel = value;
                // Runs on every assignment, even when the same view model is assigned again.
                RefreshData();
                RaisePropertyChanged(() => SelectedViewModel);
            }
        }

        public object SelectedEvaluationTemplateInfoPanelViewModel
        {
            get => _selectedEvaluationTemplateInfoPanelViewModel;
            private set
            {
                _selectedEvaluationTemplateInfoPanelViewModel = value;
                RaisePropertyChanged(() => SelectedEvaluationTemplateInfoPanelViewModel);
            }
        }

        public InfoPanelViewModel InfoPanelViewModel { get; }

        /// <summary>
        /// Selects a single run by id and either moves on to method selection or, for a GxP run,
        /// opens it at once. The run is added to whatever is already in the selection.
        /// </summary>
        public void OpenSpecificRun(Guid runId)
        {
            RunBrowseData runBrowseData;
            var newRun = NewEvaluationSpecificRunLoader.LoadRunInFolderItemViewModel(_session.User, runId, _assayManager, _selectRunsViewModel, out runBrowseData);
            // The loader returns null only when the run reader finds no run for the id.
            if (newRun == null)
            {
                _dialogService.ShowMessageBoxWarning("Failed to open the run because it has been deleted");
                return;
            }

            // Selects the run in the folder tree first, then adds it to the shared selection.
            _selectRunsViewModel.SelectFolderAndRun(newRun);
            _selection.AddRun(newRun);

            if (!runBrowseData.IsGxPRun)
            {
                CreationStep = CreationStep.SelectMethod;
                // Refreshes the info panel here because this path does not go through
                // SelectedRunsChanged.
                InfoPanelViewModel.ReplaceSelectedItems(_selection.SelectedRuns);
                OpenCommand.RaiseCanExecuteChanged();
            }
            else
            {
                // With a GxP run now selected, IsOpenCommandAvailable is true, so OpenRuns takes
                // its open branch.
                OpenRuns();
            }
        }

        private void ShowViewForStep()
        {
            if (CreationStep == CreationStep.SelectMethod)
            {
                SelectedViewModel = _selectMethodViewModel;
            }
            else
            {
                SelectedViewModel = _selectRunsViewModel;
            }
        }

        private void OpenRuns()
        {
            // When the resource check fails, nothing opens and the step does not change.
            if (!_assayManager.CheckAvailableResourcesOk())
            {
                return;
            }

            if (IsOpenCommandAvailable)
            {
                // Cast<RunBrowseData> throws if any selected item is not a RunBrowseData.
                if (!_openItemGxPValidator.ValidateOpenRunPermissions(_selection.SelectedRuns.Select(r => r.BrowseDataItem).Cast<RunBrowseData>().ToList()))
                {
                    return;
                }

                // The instrument-series rule is not enforced in service mode.
                if (!_serviceModeManager.IsServiceMode && !_selection.AreSelectedRunsFromSimilarInstrumentTypes)
                {
                    _dialogService.ShowMessageBoxInfo("Co-evaluation of runs from different instrument series is not supported.");
                    return;
                }
                
                if (!_selection.AreSelectedRunsAllOrNoneGxPRuns)
                {
                    _dialogService.ShowMessageBoxInfo("Co-evaluation of regulated runs with runs or maintenance runs is not supported.");
                    return;
                }

                // In GxP mode, all-GxP selections always end in this block and never reach the
                // template or predefined branches. When the first run has no published procedure
                // id, the method returns without opening anything.
                if (_isGxPMode && _selection.AreSelectedRunsAllGxPRuns)
                {
                    if (!_selection.AreSelectedRunsFromSamePublishedProcedure)
                    {
                        _dialogService.ShowMessageBoxInfo("Co-evaluation of regulated runs from different procedures or procedure revisions is not supported.");
                        return;
                    }

                    // The first run stands for all of them, because the check above has already
                    // required one shared procedure and revision.
                    var run = (_selection.SelectedRuns.First().BrowseDataItem as RunBrowseData);
                    if (run?.PublishedProcedureId != null)
                    {
                        _openCallback.OpenRunsWithPublishedProcedureEvaluationMethod(_selection.SelectedRuns.Select(f => f.BrowseDataItem), run.PublishedProcedureId.Value, run.PublishedProcedureVersion);
                    }
                    return;
                }


                // A template is passed by its Id. Any other selection reaches the predefined
                // branch, where the as-cast gives null for a type that is not a
                // PredefinedEvaluationMethodFile.
                if (_selection.SelectedMethod is FolderItemViewModel selectedEvaluationTemplate)
                {
                    _openCallback.OpenRunsWithEvaluationMethod(_selection.SelectedRuns.Select(f => f.BrowseDataItem), selectedEvaluationTemplate.Id);
                }
                else
                {
                    _openCallback.OpenRunsWithPredefinedEvaluationMethod(_selection.SelectedRuns.Select(f => f.BrowseDataItem), _selection.SelectedMethod as PredefinedEvaluationMethodFile);
                }
            }
            else if (IsSelectMethodCommandAvailable)
            {
                CreationStep = CreationStep.SelectMethod;
            }
            else if (IsSelectRunCommandAvailable)
            {
                CreationStep = CreationStep.SelectRuns;
            }
        }

        #region callbacks

        bool IRunBrowseViewModelCallback.CanOpen()
        {
            return true;
        }

        /// <summary>
        /// Opens when possible. Otherwise it moves to the method step only if no method is chosen,
        /// so a chosen method with no runs does nothing.
        /// </summary>
        void IRunBrowseViewModelCallback.OpenRequested()
        {
            if (IsOpenCommandAvailable)
            {
                OpenRuns();
            }
            else if (!IsEvaluationMethodSelected)
            {
                CreationStep = CreationStep.SelectMethod;
            }
        }

        void IRunBrowseViewModelCallback.NavigateToEvaluationTemplateBrowserRequested()
        {
            CreationStep = CreationStep.SelectMethod;
        }

        /// <summary>
        /// Keeps the info panel, the alerts, every dependent flag and the command's CanExecute in
        /// step with the new run selection.
        /// </summary>
        void IRunBrowseViewModelCallback.SelectedRunsChanged()
        {
            InfoPanelViewModel.ReplaceSelectedItems(_selection.SelectedRuns);
            UpdateAlertPanelVisibility();

            RaisePropertyChanged(() => IsRunSelected);
            RaisePropertyChanged(() => IsOpenCommandAvailable);
            RaisePropertyChanged(() => IsSelectMethodCommandAvailable);
            RaisePropertyChanged(() => IsSelectRunCommandAvailable);
            RaisePropertyChanged(() => IsSelectEvaluationMethodNavigationVisible);
            RaisePropertyChanged(() => IsSelectEvaluationMethodNavigationEnabled);
            RaisePropertyChanged(() => IsSelectedEvaluationMethodPanelVisible);

            OpenCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Builds the side panel for the selected method type: a titled info panel for a template,
        /// a predefined-method view for a file, and nothing for null or any other type.
        /// </summary>
        void ICreateNewSelectionCallback.SelectedMethodChanged()
        {
            var selectedMethod = _selection.SelectedMethod;
            switch (selectedMethod)
            {
                case FolderItemViewModel evaluationTemplateFolderItemViewModel:
                    var infoPanelViewModel = new InfoPanelViewModel("Selected evaluation method");
                    infoPanelViewModel.ReplaceSelectedItems(new ObservableCollection<FolderItemViewModel>{evaluationTemplateFolderItemViewModel});
                    SelectedEvaluationTemplateInfoPanelViewModel = infoPanelViewModel;
                    break;
                case PredefinedEvaluationMethodFile predefinedEvaluationMethodFile:
                    SelectedEvaluationTemplateInfoPanelViewModel = new PredefinedMethodInfoViewModel(predefinedEvaluationMethodFile, _openCallback);
                    break;
                default:
                    SelectedEvaluationTemplateInfoPanelViewModel = null;
                    break;
            }

            // Forwards the change to the child before the flags are re-raised.
            _selectMethodViewModel.SelectedMethodChanged();
            UpdateVisibilityFlags();
        }

        private void UpdateVisibilityFlags()
        {
            RaisePropertyChanged(() => IsEvaluationMethodSelected);
            RaisePropertyChanged(() => IsOpenCommandAvailable);
            RaisePropertyChanged(() => IsSelectMethodCommandAvailable);
            RaisePropertyChanged(() => IsSelectRunCommandAvailable);
            RaisePropertyChanged(() => IsSelectEvaluationMethodNavigationVisible);
            RaisePropertyChanged(() => IsSelectEvaluationMethodNavigationEnabled);
            RaisePropertyChanged(() => IsSelectedEvaluationMethodPanelVisible);
            UpdateAlertPanelVisibility();
        }

        /// <summary>
        /// Rebuilds the whole alert list on each call and replaces the old one, so alerts for rules
        /// that now pass disappear. The same-procedure alert is added in any mode, while OpenRuns
        /// checks that rule only in GxP mode.
        /// </summary>
        private void UpdateAlertPanelVisibility()
        {
            var alertPanelViewModels = new System.Collections.Generic.List<AlertPanelViewModel>();
            if (!_serviceModeManager.IsServiceMode && !_selection.AreSelectedRunsFromSimilarInstrumentTypes)
            {
                alertPanelViewModels.Add(new AlertPanelViewModel("Mixed instrument series cannot be co-evaluated", AlertSeverity.High));
            }
            if (!_selection.AreSelectedRunsFromSamePublishedProcedure)
            {
                alertPanelViewModels.Add(new AlertPanelViewModel("Regulated runs from different procedures or procedure revisions cannot be co-evaluated.", AlertSeverity.High));
            }
            if (!_selection.AreSelectedRunsAllOrNoneGxPRuns)
            {
                alertPanelViewModels.Add(new AlertPanelViewModel("Regulated runs cannot be co-evaluated with other run types.", AlertSeverity.High));
            }

            InfoPanelViewModel.Alerts = alertPanelViewModels;
        }

        void IEvaluationMethodSelectionCallback.OpenMethodRequested()
        {
            OpenRuns();
        }

        void IEvaluationMethodSelectionCallback.MethodTabChanged()
        {
            // Only the alerts are refreshed when the method tab changes. The selection and the
            // flags stay as they are.
            UpdateAlertPanelVisibility();
        }



        #endregion

        #region load predefined methods

        /// <summary>
        /// Lets the user pick a predefined-methods zip archive and loads it into the
        /// predefined-method tree. A cancelled dialog leaves the tree unchanged.
        /// </summary>
        public void LoadPredefinedMethodsArchiveInServiceMode()
        {
            var fileName = AskUserForPredefinedMethodsZipFileToOpen();
            if (fileName == null)
            {
                return;
            }

            _selectMethodViewModel.SelectPredefinedMethodViewModel.CreateZipTreeViewModel(fileName);
        }

        private string AskUserForPredefinedMethodsZipFileToOpen()
        {
            string fileName = null;
            const string extensions = "Predefined methods archive file (*.zip) |*.zip|All Files (*.*)|*.*";
            // Only an explicit true result returns the chosen name. Any other result yields null,
            // which the caller treats as a cancel.
            if (_dialogService.ShowOpenFromFileDialog(ref fileName, extensions, ".zip", "Open from file") == true)
            {
                return fileName;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Refreshes the run tree only while the run view is shown. Any other value, including
        /// null, refreshes the method tree.
        /// </summary>
        public void RefreshData()
        {
            if (_selectedViewModel is SelectRunsViewModel)
            {
                _selectRunsViewModel.FolderTreeViewModel.RefreshTreeAndFolderItems();
            }
            else
            {
                _selectMethodViewModel.FolderTreeViewModel.RefreshTreeAndFolderItems();
            }
        }

        /// <summary>
        /// Clears the panel, the selection, the search items and the method panel before switching
        /// to the run step.
        /// </summary>
        public void Reset()
        {
            InfoPanelViewModel.SelectedItems.Clear();
            _selection.ClearAll();
            _selectRunsViewModel.ClearSelectedSearchItems();
            SelectedEvaluationTemplateInfoPanelViewModel = null;
            CreationStep = CreationStep.SelectRuns;
            // Needed because the CreationStep setter returns without raising anything when the
            // step is already SelectRuns.
            UpdateVisibilityFlags();
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls do nothing, so the children are disposed at most once.
            if (_disposed)
            {
                return;
            }

            // The children are disposed only on an explicit Dispose, not on the finalizer path.
            if (disposing)
            {
                _selectMethodViewModel.Dispose();
                _selectRunsViewModel.Dispose();
            }

            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
