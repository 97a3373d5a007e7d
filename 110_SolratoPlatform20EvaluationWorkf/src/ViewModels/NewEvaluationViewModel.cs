/*
 * Runs a two-step wizard that creates an evaluation: the user picks runs, then, for runs that are
 * not regulated, an evaluation method, and the chosen items are handed to the open-item callback.
 * One selection object is shared with both child view models, the run browser and the method
 * browser. The children report changes back through the three callback interfaces this class
 * implements, and each report leads to re-raised availability flags and a rebuilt info panel and
 * alert list. OpenRuns is the one decision point for the command, for open requests from either
 * child and for OpenSpecificRun. Setting CreationStep swaps the visible child, and stepping back
 * to run selection drops the chosen method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.GxP;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.Workflow.Models;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
  public sealed class NewEvaluationViewModel : ValidationBase,
    IRunBrowseViewModelCallback,
    IEvaluationMethodSelectionCallback,
    ICreateNewSelectionCallback
  {
    private readonly IOpenItemCallback _openCallback;
    private CreationStep _creationStep;
    private readonly AssayManager _assayManager;
    private readonly IDialogService _dialogService;
    private readonly OpenItemGxPValidator _openItemGxPValidator;
    private readonly bool _isGxPMode;
    private readonly GxPItemsMode _gxPItemsMode;
    private readonly SelectRunsViewModel _selectRunsViewModel;
    private readonly SelectMethodViewModel _selectMethodViewModel;
    /// <summary>
    /// Both children receive this same instance, so a run or method picked in either browser is
    /// seen here at once; it is built with this class so method changes come back through
    /// ICreateNewSelectionCallback.
    /// </summary>
    private readonly CreateNewEvaluationSelection _selection;
    private object _selectedViewModel;
    private object _selectedEvaluationTemplateInfoPanelViewModel;
    private bool _disposed;

    public NewEvaluationViewModel(IOpenItemCallback openCallback, 
      AssayManager assayManager, 
      IDialogService dialogService,
      IProgressService progressService,
      SolratoSessionInfo securityHandler,
      IServiceModeManager serviceModeManager,
      PredefinedMethodFileSaver methodSaver,
      PredefinedMethodFileReader methodFileReader,
      IRefreshTreeCallback refreshTreeCallback,
      IFeatureManager featureManager,
      OpenItemGxPValidator openItemGxPValidator,
      bool isGxPMode,
      GxPItemsMode gxPItemsMode)
    {
      _openCallback = openCallback;
      _assayManager = assayManager;
      _dialogService = dialogService;
      _openItemGxPValidator = openItemGxPValidator;
      _isGxPMode = isGxPMode;
      _gxPItemsMode = gxPItemsMode;
      // Must be created before the child view models, because both constructors take it.
      _selection = new CreateNewEvaluationSelection(this);
      _selectRunsViewModel = new SelectRunsViewModel(_selection, _assayManager,
        dialogService,
        progressService,
        securityHandler,
        serviceModeManager,
        this,
        refreshTreeCallback,
        openCallback,
        featureManager, 
        gxPItemsMode);
      _selectMethodViewModel = new SelectMethodViewModel(_selection, _assayManager,
        dialogService,
        progressService,
        securityHandler,
        serviceModeManager,
        methodSaver,
        methodFileReader,
        this,
        refreshTreeCallback,
        _openCallback,
        featureManager,
        gxPItemsMode);
      InfoPanelViewModel = new InfoPanelViewModel("Selected runs in order");
      // The field is set directly rather than through CreationStep, so the setter's side effects
      // are skipped; assigning SelectedViewModel still refreshes the run tree on construction.
      _creationStep = CreationStep.SelectRuns;
      SelectedViewModel = _selectRunsViewModel;
      OpenCommand = new DelegateCommand(OpenRuns);
    }

    public DelegateCommand OpenCommand { get; }
    public bool IsRunSelected { get { return _selection.AnyRunSelected(); } }
    public bool IsAnyGxPRunSelected { get { return _selection.IsAnyGxPRunSelected; } }
    public bool IsEvaluationMethodSelected { get { return _selection.SelectedMethod != null; } }
    /// <summary>
    /// &amp;&amp; binds tighter than ||, so any regulated run enables opening with no method, while
    /// other runs need both a run and a method; two ordinary runs without a method give false.
    /// </summary>
    public bool IsOpenCommandAvailable { get { return IsAnyGxPRunSelected || IsRunSelected && !IsAnyGxPRunSelected && IsEvaluationMethodSelected; } }
    /// <summary>
    /// Offers moving forward only from the run step, with ordinary runs chosen and opening not yet
    /// possible.
    /// </summary>
    public bool IsSelectMethodCommandAvailable { get { return CreationStep == CreationStep.SelectRuns && !IsOpenCommandAvailable && IsRunSelected && !IsAnyGxPRunSelected; } }
    public bool IsSelectRunCommandAvailable { get { return CreationStep == CreationStep.SelectMethod && !IsOpenCommandAvailable; } }
    /// <summary>
    /// Regulated runs take their method from the published procedure, so the method panel is hidden
    /// for them and in GxP-only mode.
    /// </summary>
    public bool IsSelectedEvaluationMethodPanelVisible { get { return _gxPItemsMode != GxPItemsMode.GxpOnly && !IsAnyGxPRunSelected; } }
    public bool IsSelectEvaluationMethodNavigationVisible { get { return _gxPItemsMode != GxPItemsMode.GxpOnly; } }
    public bool IsSelectEvaluationMethodNavigationEnabled { get { return IsRunSelected && !IsAnyGxPRunSelected; } }

    public CreationStep CreationStep 
    { 
      get { return _creationStep;}
      set
      {
        // Returning early avoids a needless view swap and tree refresh when the step is unchanged.
        if (_creationStep == value)
        {
          return;
        }
        BusyMouseCursor.Show();
        _creationStep = value;
        // Dropping the method on the way back keeps IsOpenCommandAvailable from staying true on a
        // stale method.
        if (_creationStep == CreationStep.SelectRuns)
        {
          _selection.DeselectMethod();
        }
        // This assigns SelectedViewModel, which refreshes the tree of the child now shown.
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
      get{return _selectedViewModel;}
      // Every assignment refreshes the tree of the child assigned, even when it is the same object
      // as before.
      private set
      {
        _selectedViewModel = value;
        RefreshData();
        RaisePropertyChanged(() => SelectedViewModel);
      }
    }

    public object SelectedEvaluationTemplateInfoPanelViewModel
    {
      get { return _selectedEvaluationTemplateInfoPanelViewModel; }
      private set
      {
        _selectedEvaluationTemplateInfoPanelViewModel = value;
        RaisePropertyChanged(() => SelectedEvaluationTemplateInfoPanelViewModel);
      }
    }

    public InfoPanelViewModel InfoPanelViewModel { get; }

    /// <summary>
    /// A run that is not found leaves everything unchanged. An ordinary run moves the wizard to
    /// method selection, while a regulated run is opened at once through OpenRuns, which still
    /// applies all of its checks.
    /// </summary>
    public void OpenSpecificRun(Guid runId)
    {
      RunBrowseData runBrowseData;
      FolderItemViewModel folderItemViewModel = NewEvaluationSpecificRunLoader.LoadRunInFolderItemViewModel(runId, _assayManager, _selectRunsViewModel, out runBrowseData);
      if (folderItemViewModel == null)
      {
        return;
      }
      _selection.AddRun(folderItemViewModel);

      if (!runBrowseData.IsGxPRun)
      {
        CreationStep = CreationStep.SelectMethod;
        InfoPanelViewModel.ReplaceSelectedItems(_selection.SelectedRuns);
        OpenCommand.RaiseCanExecuteChanged();
      }
      else
      {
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

    /// <summary>
    /// Serves as both open and navigate. When opening is not possible, the same call moves forward
    /// to the method step or back to the run step, whichever flag is set.
    /// </summary>
    private void OpenRuns()
    {
      // A failed resource check stops here, before any permission check, message or step change.
      if (!_assayManager.CheckAvailableResourcesOk())
      {
        return;
      }
      
      if (IsOpenCommandAvailable)
      {
        if (!_openItemGxPValidator.ValidateOpenRunPermissions(_selection.SelectedRuns.Select(r => r.BrowseDataItem).Cast<RunBrowseData>().ToList()))
        {
          return;
        }
        // The rules are checked in order and only the first failing one is reported; in every
        // failing case nothing is opened.
        if (!_selection.AreSelectedRunsFromSimilarInstrumentTypes)
        {
          _dialogService.ShowMessageBoxInfo("Co-evaluation of runs from different instrument types is not supported.");
        }
        else if (!_selection.AreSelectedRunsAllOrNoneGxPRuns)
        {
          _dialogService.ShowMessageBoxInfo("Co-evaluation of regulated runs with runs or maintenance runs is not supported.");
        }
        else
        {
          // The procedure path needs both GxP mode and an all-regulated selection; any other case
          // falls through to the method path.
          if (_isGxPMode && _selection.AreSelectedRunsAllGxPRuns)
          {
            if (!_selection.AreSelectedRunsFromSamePublishedProcedure)
            {
              _dialogService.ShowMessageBoxInfo("Co-evaluation of regulated runs from different procedures or procedure revisions is not supported.");
            }
            else
            {
              // The check above guarantees that all runs share one procedure, so the first run
              // supplies its id and version; a first run without a procedure id opens nothing and
              // shows no message.
              var firstRun = _selection.SelectedRuns.First().BrowseDataItem as RunBrowseData;
              if (firstRun != null)
              {
                if (firstRun.PublishedProcedureId.HasValue)
                {
                  _openCallback.OpenRunsWithPublishedProcedureEvaluationMethod(_selection.SelectedRuns.Select(f => f.BrowseDataItem), firstRun.PublishedProcedureId.Value, firstRun.PublishedProcedureVersion);
                }
              }
            }
          }
          else
          {
            // A method from the folder tree is opened by its id; anything else is passed on as a
            // predefined method file.
            if (_selection.SelectedMethod is FolderItemViewModel methodBrowseData)
            {
              _openCallback.OpenRunsWithEvaluationMethod(_selection.SelectedRuns.Select(f => f.BrowseDataItem), methodBrowseData.Id);
            }
            else
            {
              var predefinedEvaluationMethodFile = _selection.SelectedMethod as PredefinedEvaluationMethodFile;
              _openCallback.OpenRunsWithPredefinedEvaluationMethod(_selection.SelectedRuns.Select(f => f.BrowseDataItem), predefinedEvaluationMethodFile);
            }
          }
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

    /// <summary>
    /// Always allows the request; the real gating happens in OpenRequested.
    /// </summary>
    bool IRunBrowseViewModelCallback.CanOpen()
    {
      return true;
    }

    /// <summary>
    /// Opens when possible, and otherwise moves to method selection if no method is chosen yet;
    /// with a method chosen but opening still unavailable, it does nothing.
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
    /// Rebuilds the panel and alerts before raising the flags, so bindings that react read the new
    /// state.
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
    /// A folder-tree method gets a generic panel listing just that item, a predefined file gets its
    /// own info view model, and anything else clears the panel.
    /// </summary>
    void ICreateNewSelectionCallback.SelectedMethodChanged()
    {
      var selectedMethod = _selection.SelectedMethod;
      if (selectedMethod is FolderItemViewModel methodFolderItemViewModel)
      {
        var infoPanelViewModel = new InfoPanelViewModel("Selected evaluation method");
        infoPanelViewModel.ReplaceSelectedItems(new ObservableCollection<FolderItemViewModel> { methodFolderItemViewModel });
        SelectedEvaluationTemplateInfoPanelViewModel = infoPanelViewModel;
      }
      else
      {
        var selectedPredefinedMethod = selectedMethod as PredefinedEvaluationMethodFile;
        SelectedEvaluationTemplateInfoPanelViewModel = selectedPredefinedMethod != null ? new PredefinedMethodInfoViewModel(selectedPredefinedMethod, _openCallback) : null;
      }

      // The child is told only after the panel has been replaced.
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
    /// The list is built anew on every call, so alerts whose condition has cleared disappear, and
    /// several alerts can show together; the High alerts mirror the blocking checks in OpenRuns.
    /// </summary>
    private void UpdateAlertPanelVisibility()
    {
      var alerts = new List<AlertPanelViewModel>();
      if (!_selection.AreSelectedRunsFromSimilarInstrumentTypes)
      {
        alerts.Add(new AlertPanelViewModel("Mixed instrument types cannot be co-evaluated", AlertSeverity.High));
      }
      if (!_selection.AreSelectedRunsFromSamePublishedProcedure)
      {
        alerts.Add(new AlertPanelViewModel("Regulated runs from different procedures or procedure revisions cannot be co-evaluated.", AlertSeverity.High));
      }
      if (!_selection.AreSelectedRunsAllOrNoneGxPRuns)
      {
        alerts.Add(new AlertPanelViewModel("Regulated runs cannot be co-evaluated with other run types.", AlertSeverity.High));
      }

      // The warning is a hint, not a block: it uses Medium severity and OpenRuns does not check
      // it.
      if (SholdWarnForPredefinedMethods())
      {
        alerts.Add(new AlertPanelViewModel("Predefined methods might not be fully applicable to runs imported from .blr files", AlertSeverity.Medium));
      }
      InfoPanelViewModel.Alerts = alerts;
    }

    /// <summary>
    /// Selections of only 8K runs never warn. Otherwise the warning shows while the predefined tab
    /// is open, even before a method is picked, or whenever a predefined method is selected.
    /// </summary>
    private bool SholdWarnForPredefinedMethods()
    {
      if (_selection.IsOnly8KRunsSelected)
      {
        return false;
      }
      if (_selectMethodViewModel.IsPredefinedMethodTabSelected)
      {
        return true;
      }
      return _selection.IsPredefinedMethodSelected;
    }

    void IEvaluationMethodSelectionCallback.OpenMethodRequested()
    {
      OpenRuns();
    }

    /// <summary>
    /// A tab switch can change the predefined-method warning, so the alerts are rebuilt.
    /// </summary>
    void IEvaluationMethodSelectionCallback.MethodTabChanged()
    {
      UpdateAlertPanelVisibility();
    }
    
    /// <summary>
    /// Only the tree of the child now shown is refreshed; any value other than the run browser,
    /// null included, refreshes the method tree.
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
    /// Clears the panel, the selection and the search items, then returns to the run step. That
    /// step change returns early when already on SelectRuns, so UpdateVisibilityFlags runs last to
    /// raise the flags in every case.
    /// </summary>
    public void Reset()
    {
      InfoPanelViewModel.SelectedItems.Clear();
      _selection.ClearAll();
      _selectRunsViewModel.ClearSelectedSearchItems();
      SelectedEvaluationTemplateInfoPanelViewModel = null;
      CreationStep = CreationStep.SelectRuns;
      UpdateVisibilityFlags();
    }

    /// <summary>
    /// The flag makes repeated calls return at once; the children are disposed only on explicit
    /// disposal, and the base class is called last.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (_disposed)
      {
        return;
      }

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
