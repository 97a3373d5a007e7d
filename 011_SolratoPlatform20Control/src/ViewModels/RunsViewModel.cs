/*
 * Keeps the runs that are open in the control software and decides whether one of them or the
 * folder workspace is shown. Open and close requests arrive as AssayManager events. Opening loads
 * the run on a background task, validates it, builds a view model that matches the run's method
 * template type, and then adds an OpenRunViewModel entry or reactivates the entry that already has
 * that RunId. Activation goes from OpenRunViewModel.IsActive into SetActive, which sets ShownItem
 * and with it the help context. Closing lets the run view model veto, removes its entry, shows a
 * neighbouring run or the workspace, and disposes the run view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Events;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Interfaces;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;
using Solrato.Platform20.Control.Immobilization.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.CycleSelector;
using Solrato.Platform20.Control.Interfaces.InteractiveRun;
using Solrato.Platform20.Control.Interfaces.Items;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels;
using Solrato.Platform20.Control.MDLEditor.ViewModels;
using Solrato.Platform20.Control.Models;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.ToolDriverPresentation.ViewModels;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using InjectionType = Solrato.Platform20.Common.MethodBuilderModel.Models.InjectionType;

namespace Solrato.Platform20.Control.ViewModels
{
  public class RunsViewModel : ValidatingViewModel
  {
    private readonly IHelpManager _help;
    private readonly IShowMethodCallback _showMethodCallback;
    private readonly IOpenItemsChangedCallback _openItemsChangedCallback;
    private readonly IRunValidator _runOpenValidator;
    private readonly IMainNavigationControl _mainNavigationControl;
    private readonly IInstrumentConfigurations _configurations;
    private readonly IMethodBuilderConfigurations _methodBuilderConfigurations;
    private readonly AssayManager _assayManager;
    private readonly SolratoSessionInfo _session;
    private readonly INavigator _navigator;
    private readonly IControlSoftware _controlSoftware;
    private readonly IProgressService _progressService;
    private readonly IDialogService _dialogService;
    private readonly ILogHandler _logHandler;
    private readonly IList<InjectionType> _availableInjectionTypesAnalyteCommand;
    private readonly IRunMethodTemplateProvider _runMethodTemplateProvider;
    private readonly NotificationManager _notificationManager;
    /// <summary>
    /// Holds either _openWorkspace or the Item of one open run entry, and is the content currently
    /// shown.
    /// </summary>
    private object _shownItem;
    /// <summary>
    /// True while the workspace rather than a run is shown. The constructor sets it to true.
    /// </summary>
    private bool _isOpenItemActive;

    public ObservableCollection<OpenRunViewModel> RunItems { get; }

    /// <summary>
    /// Computed from RunItems on each read.
    /// </summary>
    public bool HasOpenItems => RunItems.Count > 0;

    public object ShownItem
    {
      get { return _shownItem; }
      set
      {
        // The help context is rebuilt on every assignment, even when SetAndRaise finds the value
        // unchanged.
        SetAndRaise(value, () => ShownItem, ref _shownItem);
        SetCurrentHelpContext();
      }
    }

    /// <summary>
    /// Chooses the help context from the runtime type of the shown item. Each listed run view model
    /// kind gets a method context that looks up its topic through a delegate when it is asked, plus
    /// the instrument series of its run. Anything else, including the workspace, falls back to the
    /// instrument-control user page.
    /// </summary>
    public void SetCurrentHelpContext()
    {
      IHelpContext context = new ControlHelpInstrumentBasedContext(HelpPages.InstrumentControlUser);
      if (_shownItem is ImmobilizationRunViewModel immobilizationRunViewModel)
      {
        context = new ControlHelpMethodContext(() => immobilizationRunViewModel.FindHelpTopic(), immobilizationRunViewModel.Model.Instrument.Type.GetInstrumentSeries());
      }
      else if (_shownItem is MethodBuilderRunViewModel methodBuilderRunViewModel)
      {
        context = new ControlHelpMethodContext(() => methodBuilderRunViewModel.FindHelpTopic(), methodBuilderRunViewModel.Model.Instrument.Type.GetInstrumentSeries());
      }
      else if (_shownItem is RunViewModel runViewModel)
      {
        context = new ControlHelpMethodContext(() => runViewModel.FindHelpTopic(), runViewModel.Model.Instrument.Type.GetInstrumentSeries());
      }
      else if (_shownItem is ToolDriverRunViewModel toolDriverRunViewModel)
      {
        context = new ControlHelpMethodContext(() => toolDriverRunViewModel.FindHelpTopic(), toolDriverRunViewModel.Model.Instrument.Type.GetInstrumentSeries());
      }
      else if (_shownItem is MdlRunViewModel mdlRunViewModel)
      {
        context = new ControlHelpMethodContext(() => mdlRunViewModel.FindHelpTopic(), mdlRunViewModel.Model.Instrument.Type.GetInstrumentSeries());
      }

      _help.CurrentContext = context;
    }

    /// <summary>
    /// When AllowOpen is false every assignment is ignored. In that case the workspace is shown
    /// only through the state the constructor sets directly. Setting true deactivates all runs,
    /// reloads the workspace lists and then shows the workspace. Setting false only clears the
    /// flag, so the caller must show a run itself.
    /// </summary>
    public bool IsOpenItemActive
    {
      get { return _isOpenItemActive; }
      set
      {
        if (!AllowOpen)
        {
          return;
        }

        if (value == _isOpenItemActive)
        {
          return;
        }

        _isOpenItemActive = value;
        RaisePropertyChanged(() => IsOpenItemActive);
        if (value)
        {
          // Setting IsActive to false does not call SetActive, so ShownItem is changed only by the
          // assignment below.
          foreach (OpenRunViewModel runViewModel in RunItems)
          {
            runViewModel.IsActive = false;
          }

          // The lists are reloaded before the workspace is shown again, so the workspace shows
          // current data rather than the state from before a run was opened.
          RefreshData();
          ShownItem = _openWorkspace;
        }
      }
    }

    public bool AllowOpen { get; }

    private CurrentItemWorkspaceOpenViewModel _openWorkspace;
    public CurrentItemWorkspaceOpenViewModel OpenWorkspace => _openWorkspace;

    /// <summary>
    /// Subscribes to the AssayManager open and close requests and to changes in RunItems, and
    /// creates the workspace in Runs folder mode. The workspace is shown first by writing
    /// _isOpenItemActive directly, which bypasses the AllowOpen check in the setter, so it is shown
    /// even when opening is not allowed.
    /// </summary>
    public RunsViewModel(IMainNavigationControl mainNavigationControl, IInstrumentConfigurations configurations, IMethodBuilderConfigurations methodBuilderConfigurations, IHelpManager help, IShowMethodCallback showMethodCallback, IOpenItemsChangedCallback openItemsChangedCallback, bool allowOpen, IUserPermissions userPermissions, GxPItemsMode runsToShow, IZoomControl zoom, IRunValidator runValidator, bool isGxP, AssayManager assayManager, SolratoSessionInfo session, INavigator navigator, IControlSoftware controlSoftware, IProgressService progressService, IDialogService dialogService, ILogHandler logHandler, IProcedureSignatureStarter procedureSignatureStarter, IList<InjectionType> availableInjectionTypesAnalyteCommand, IRunMethodTemplateProvider runMethodTemplateProvider, NotificationManager notificationManager)
    {
      _help = help;
      _showMethodCallback = showMethodCallback;
      _mainNavigationControl = mainNavigationControl;
      _configurations = configurations;
      _methodBuilderConfigurations = methodBuilderConfigurations;
      _runOpenValidator = runValidator;
      _assayManager = assayManager;
      _session = session;
      _navigator = navigator;
      _controlSoftware = controlSoftware;
      _progressService = progressService;
      _dialogService = dialogService;
      _logHandler = logHandler;
      _availableInjectionTypesAnalyteCommand = availableInjectionTypesAnalyteCommand;
      _runMethodTemplateProvider = runMethodTemplateProvider;
      _notificationManager= notificationManager;

      RunItems = new ObservableCollection<OpenRunViewModel>();
      RunItems.CollectionChanged += OpenItemsChanged;
      _openWorkspace = new CurrentItemWorkspaceOpenViewModel(FolderTypeMode.Runs, showMethodCallback, runsToShow,
        userPermissions, logHandler, controlSoftware, assayManager, dialogService, progressService, session,
        procedureSignatureStarter, isGxP);
      assayManager.OpenFolderItemRequested += OpenFolderItem;
      assayManager.CloseFolderItemRequested += CloseFolderItem;
      _openItemsChangedCallback = openItemsChangedCallback;
      AllowOpen = allowOpen;
      Zoom = zoom;

      _openWorkspace.FolderContent.SelectedFolderItemsViewModel.FolderItemsGridViewModel.AllowRename = userPermissions.CanMoveAndRenameItems;

      _isOpenItemActive = true;
      ShownItem = _openWorkspace;
    }

    /// <summary>
    /// Every add or remove in RunItems triggers the optional callback. A null callback is skipped.
    /// </summary>
    private void OpenItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      _openItemsChangedCallback?.ItemsChanged();
    }

    /// <summary>
    /// Handles only run items. The open entry is matched by comparing its RunId with the browse
    /// item's Id, and a request for a run that is not open is ignored.
    /// </summary>
    private void CloseFolderItem(object sender, OpenAndCloseFolderItemEventArgs e)
    {
      if (!(e.Item is RunBrowseData))
      {
        return;
      }

      var runViewModel = RunItems.FirstOrDefault(r => r.Item.Model.RunId == e.Item.Id);
      if (runViewModel == null)
      {
        return;
      }

      CloseFolderItem(runViewModel.Item);
    }

    /// <summary>
    /// A run item is opened by its id. A run method item instead navigates to the method view, and
    /// does so only when the navigation control is the concrete MainNavigationViewModel. Other item
    /// types are ignored.
    /// </summary>
    private void OpenFolderItem(object sender, OpenAndCloseFolderItemEventArgs e)
    {
      if (e.Item is RunBrowseData)
      {
        OpenRun(e.Item.Id, e.Item.Name, "Failed to open the run because it has been deleted by another user." + Environment.NewLine + "The workspace will now be refreshed.");
      }

      if (e.Item is RunMethodBrowseData)
      {
        var mainNavigationViewModel = _mainNavigationControl as MainNavigationViewModel;
        mainNavigationViewModel?.NavigateToMethod();
      }
    }

    /// <summary>
    /// Shows an indeterminate progress dialog and loads the run on a thread-pool task. The finally
    /// block closes the dialog on every path, including the early returns. A null context or null
    /// run shows noRunExistMessage. A run the validator rejects returns without any message from
    /// this method.
    /// </summary>
    public async void OpenRun(Guid runId, string name, string noRunExistMessage)
    {
      var progressService = _progressService;
      progressService.Show("Open", name, false);
      progressService.UpdateIndeterminate();
      try
      {
        var runContext = await Task.Run(() => _controlSoftware.OpenRun(runId));
        Run run = runContext?.Run;
        if (run == null)
        {
          _dialogService.ShowMessageBoxWarning(noRunExistMessage);
          return;
        }

        if (!_runOpenValidator.Validate(run))
        {
          return;
        }

        // The view model is built after the await, on the context the method resumed on.
        var folderItemNavigationFlowViewModelBase = CreateRunViewModel(runContext, _mainNavigationControl);
        OpenRun(folderItemNavigationFlowViewModelBase);
      }
      finally
      {
        progressService.Close();
      }
    }


    /// <summary>
    /// Chooses the view model class by the run's method template. No template, or an Mdl or Griffin
    /// template, gives an MdlRunViewModel. Immobilization, Other, MethodRun and Tool each get their
    /// own class, and any other value throws InvalidEnumArgumentException. Branches that need a
    /// ControlService create a new one from the session's connection string. Every branch passes
    /// the run context's SaveService.
    /// </summary>
    private FolderItemNavigationFlowViewModelBase<Run> CreateRunViewModel(RunContext runContext,
      IMainNavigationControl mainNavigationControl)
    {
      Run run = runContext.Run;
      MethodTemplate methodTemplate = _runMethodTemplateProvider.GetMethodTemplate(run);
      if (methodTemplate == null)
      {
        return new MdlRunViewModel(run,
          new ControlService(_session.Database.ConnectionString),
          mainNavigationControl,
          _assayManager, _help, _showMethodCallback, Zoom, _controlSoftware, _runMethodTemplateProvider,
          _dialogService, _session, _navigator, _logHandler, runContext.SaveService);
      }

      // Looked up by instrument type before the switch. The Immobilization branch takes its MDL
      // generator from it.
      MethodBuilderInstrumentConfiguration configuration = _configurations.GetConfiguration(run.Instrument.Type);
      switch (methodTemplate.MethodTemplateType)
      {
        case MethodTemplateType.Immobilization:
          ImmobilizationMethod immobilizationMethod;
          // A definition that fails to parse does not stop the run from opening. The view model
          // receives a null method instead.
          try
          {
            immobilizationMethod = PersistHandler.GetImmobilizationMethod(methodTemplate.Definition);
          }
          catch (Exception)
          {
            immobilizationMethod = null;
          }

          return new ImmobilizationRunViewModel(run, configuration.ImmobilizationMdlGenerator,
            new ControlService(_session.Database.ConnectionString),
            mainNavigationControl, _help, _showMethodCallback, Zoom, _assayManager, _controlSoftware, _session,
            _navigator, _dialogService, _logHandler, _runMethodTemplateProvider, runContext.SaveService,
            immobilizationMethod);

        case MethodTemplateType.Mdl:
        case MethodTemplateType.Griffin:
          return new MdlRunViewModel(run,
            new ControlService(_session.Database.ConnectionString),
            mainNavigationControl,
            _assayManager, _help, _showMethodCallback, Zoom, _controlSoftware, _runMethodTemplateProvider,
            _dialogService, _session, _navigator, _logHandler, runContext.SaveService);

        // Builds an interactive run. The steps are: parse the method, build its hotel from the
        // rack definitions, create the interactive model and its view model, then the
        // RunViewModel, and finally attach the injection control availability.
        case MethodTemplateType.Other:
          var interactiveRunScreen = PersistHandler.GetMethod(methodTemplate.Definition);
          MethodBuilderConfiguration methodBuilderConfiguration = _methodBuilderConfigurations.GetConfiguration(run.Instrument.Type);
          // The hotel has to be built on the method before the interactive model is created from
          // it.
          interactiveRunScreen.CreateHotel(methodBuilderConfiguration.SystemConfiguration.RackConfiguration.RackDefinitions);
          var interactiveRunModel = InteractiveRunModelFactory.Create(interactiveRunScreen, methodBuilderConfiguration,
            methodBuilderConfiguration.SystemConfiguration.Capabilities,
            null,
            new RackDefinitions(
              methodBuilderConfiguration.SystemConfiguration.RackConfiguration.SupportedRackTypes),
              _controlSoftware.InjectionStopper, _runMethodTemplateProvider, _dialogService, _notificationManager, true);
          var interactiveRunViewModel = new InteractiveRunViewModel(interactiveRunModel, _availableInjectionTypesAnalyteCommand);

          var runViewModel = new RunViewModel(
            _mainNavigationControl,
            run,
            interactiveRunScreen,
            _assayManager,
            null,
            _showMethodCallback,
            Zoom,
            _controlSoftware,
            _session,
            _navigator,
            _dialogService,
            _logHandler,
            interactiveRunModel,
            interactiveRunViewModel,
            true,
            true, _runMethodTemplateProvider, runContext.SaveService);

          // The availability reads the RunViewModel's overlay, so it can be attached only after
          // that view model exists. The open-run state is set after it is attached.
          var injectionControlAvailability = new InjectionControlAvailability(runViewModel.RunOverlay);
          interactiveRunViewModel.InjectionControlAvailability = injectionControlAvailability;
          interactiveRunViewModel.SetOpenRunState();
          runViewModel.RunOverlay.ResponseRulerVisible = true;
          runViewModel.RunOverlay.AlignmentRulerVisible = true;

          return runViewModel;

        case MethodTemplateType.MethodRun:
          var method = PersistHandler.GetMethod(methodTemplate.Definition);
          return new MethodBuilderRunViewModel(run,
            method,
            mainNavigationControl, _help, _showMethodCallback, Zoom, _assayManager, _controlSoftware, _runMethodTemplateProvider, _session, _navigator, _dialogService, _logHandler, runContext.SaveService);

        case MethodTemplateType.Tool:
          return new ToolDriverRunViewModel(run,
            mainNavigationControl,
            _help, Zoom,
            _assayManager, _controlSoftware, _runMethodTemplateProvider, _session, _navigator, _dialogService, _logHandler, runContext.SaveService);

        default:
          throw new InvalidEnumArgumentException(methodTemplate.MethodTemplateType.ToString());
      }
    }

    public IZoomControl Zoom { get; }

    /// <summary>
    /// If an entry with the same RunId is already open, that entry is activated and the newly built
    /// view model is disposed, so RunItems never holds two entries for one run. Otherwise every
    /// current entry is deactivated, the folder tree and grid are moved to the run, and the new
    /// entry is added and then activated. Activation goes through SetActive, which makes the new
    /// run the ShownItem.
    /// </summary>
    private void OpenRun(FolderItemNavigationFlowViewModelBase<Run> run)
    {
      OpenRunViewModel existingOpenedRun = RunItems.FirstOrDefault(r => r.Item.Model.RunId.Equals(run.Model.RunId));
      if (existingOpenedRun != null)
      {
        existingOpenedRun.IsActive = true;
        run.Dispose();
        return;
      }

      var openRunViewModel = new OpenRunViewModel(this, run.DisplayName, run);
      // The false branch of the setter only clears the flag, and when AllowOpen is false the
      // setter does nothing at all.
      IsOpenItemActive = false;
      foreach (OpenRunViewModel runViewModel in RunItems)
      {
        runViewModel.IsActive = false;
      }

      SelectFolderAndRun(run);
      RunItems.Add(openRunViewModel);
      openRunViewModel.IsActive = true;

      // Lets the run view model request its own close. CloseFolderItem removes this subscription
      // before the entry goes away.
      run.CloseFolderItem += CloseFolderItem;
    }

    /// <summary>
    /// The workspace selection is left unchanged while the folder content is in search mode.
    /// </summary>
    private void SelectFolderAndRun(FolderItemNavigationFlowViewModelBase<Run> run)
    {
      if (!_openWorkspace.FolderContent.IsInSearchMode)
      {
        _openWorkspace.FolderContent.FolderTreeViewModel.SetSelectedFolder(run.Model.Folder.FolderId);
        SelectRun(run.Model.RunId);
      }
    }

    /// <summary>
    /// First moves the pagination to the page that holds the run, then looks the run up among the
    /// loaded FolderItems. If the run is not found there, the grid selection is left as it was.
    /// </summary>
    public void SelectRun(Guid runId)
    {
      OpenWorkspace.FolderContent.SelectedFolderItemsViewModel.PaginationViewModel.SelectPageOfItem(runId);

      var folderItemViewModel = OpenWorkspace.FolderContent.SelectedFolderItemsViewModel.FolderItems.FirstOrDefault(f => f.Id == runId);
      if (folderItemViewModel != null)
      {
        OpenWorkspace.FolderContent.SelectedFolderItemsViewModel.FolderItemsGridViewModel.SelectedItem = folderItemViewModel;
      }
    }

    public void RefreshData()
    {
      _openWorkspace.LoadListsWithData();
    }

    private void CloseFolderItem(object sender, FolderItemNavigationFlowViewModelBaseEventArgs<Run> e)
    {
      CloseFolderItem(e.Item);
    }

    /// <summary>
    /// The run view model can veto the close through QueryClosing, and in that case nothing
    /// changes. Otherwise the close event is unsubscribed, the entry is removed and a new view is
    /// chosen. The folder item is disposed in the finally block even if choosing the next view
    /// throws.
    /// </summary>
    public void CloseFolderItem(FolderItemNavigationFlowViewModelBase<Run> folderItem)
    {
      if (folderItem == null)
      {
        throw new ArgumentNullException(nameof(folderItem));
      }

      if (!folderItem.QueryClosing())
      {
        return;
      }

      folderItem.CloseFolderItem -= CloseFolderItem;

      // The snapshot gives the entry's index before removal. That index is used below to pick the
      // neighbour to show.
      List<OpenRunViewModel> openRunViewModels = RunItems.ToList();
      int runIndex = openRunViewModels.FindIndex(a => a.Item == folderItem);
      if (runIndex < 0)
      {
        throw new ArgumentNullException(nameof(folderItem));
      }

      // Another run is activated only when the closed run was the one being shown. Closing a run
      // in the background keeps the current view.
      bool isRunShown = openRunViewModels[runIndex].IsActive;
      // The entry is deactivated before it is removed, so its IsActive flag is false when it
      // leaves the list.
      openRunViewModels[runIndex].IsActive = false;
      RunItems.Remove(openRunViewModels[runIndex]);
      try
      {
        // With no runs left, the workspace is shown if opening is allowed. Otherwise control
        // returns to the instrument control view.
        if (RunItems.Count == 0)
        {
          if (AllowOpen)
          {
            IsOpenItemActive = true;
          }
          else
          {
            _mainNavigationControl.ShowInstrumentControlView();
          }
        }
        else
        {
          if (isRunShown)
          {
            // Shows the entry that came before the removed one. For example, removing index 2 from
            // [A,B,C,D] shows B, which is now at index 1. Removing index 0 gives -1, which the
            // clamp turns into 0, the new first entry.
            var runIndexToShow = runIndex - 1;
            if (runIndexToShow <= 0)
            {
              runIndexToShow = 0;
            }

            RunItems[runIndexToShow].IsActive = true;
          }
        }
      }
      finally
      {
        folderItem.Dispose();
      }
    }

    /// <summary>
    /// Called by an OpenRunViewModel when it becomes active. Setting ShownItem to its run view
    /// model also refreshes the help context.
    /// </summary>
    public void SetActive(OpenRunViewModel runViewModel)
    {
      if (runViewModel == null)
      {
        throw new ArgumentNullException(nameof(runViewModel));
      }

      ShownItem = runViewModel.Item;
    }

    /// <summary>
    /// Iterates over a copy because each successful close removes its entry from RunItems. Runs
    /// whose view model vetoes closing stay open.
    /// </summary>
    public void CloseApplication()
    {
      var itemsToClose = new List<OpenRunViewModel>(RunItems);
      foreach (OpenRunViewModel runViewModel in itemsToClose)
      {
        runViewModel.CloseItem();
      }
    }

    private bool _disposed;

    /// <summary>
    /// On the first call with disposing true, unsubscribes from the AssayManager requests and
    /// disposes the workspace once, leaving the field null. The base Dispose runs on every call.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          _assayManager.OpenFolderItemRequested -= OpenFolderItem;
          _assayManager.CloseFolderItemRequested -= CloseFolderItem;
          if (_openWorkspace != null)
          {
            _openWorkspace.Dispose();
            _openWorkspace = null;
          }
        }

        _disposed = true;
      }
      base.Dispose(disposing);
    }
  }
}
