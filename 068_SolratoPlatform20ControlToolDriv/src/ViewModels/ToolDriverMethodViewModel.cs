/*
 * Presents a tool's method template as a wizard of navigation steps. The constructor builds the
 * tool model and a state context on the first page of the current page sequence, then LoadPages
 * turns each page of that sequence into a step. When LoadPages meets an option list, it recurses
 * into the sequence of the checked or default option. The next and back commands move between
 * steps through the state context. Loading pages, a checkbox-page callback or a page change
 * recomputes the instrument activity's buffer position. Picking another option reloads the steps
 * from the current index, and a run-ready event from the state context can advance the wizard by
 * itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Print;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Control.ApplicationManagement;
using Solrato.Platform20.Control.Common.Dialogs;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.ToolDriverPresentation.Factory;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    public class ToolDriverMethodViewModel : ToolDriverViewModelBase<MethodTemplate>, ISelectedOptionCallback, IUpdateStateCallback
    {
        private PageViewModelFactory _pageViewModelFactory;
        /// <summary>
        /// Request id for this tool run; it goes to StateContext.ChangePage on every forward move
        /// and to the tool driver manager when the pages close.
        /// </summary>
        private readonly Guid _currentToolRequestId;
        /// <summary>
        /// Same instance as ControlSoftware, but Dispose clears this field after unhooking
        /// ServiceModeChanged, while the read-only property keeps the reference that ShowAllMdlCode
        /// uses.
        /// </summary>
        private IControlSoftware _controlSoftware;
        private readonly Solrato.Platform20.Common.Notifications.NotificationManager _notificationManager;
        private readonly IRunMethodTemplateProvider _runMethodTemplateProvider;
        private bool _disposed;

        /// <summary>
        /// Set by LoadPages when a run step directly follows an options step, and by
        /// RunReadyEventHandler just before it advances; its content's notification is the one
        /// confirmed on close or on moving forward.
        /// </summary>
        public ToolDriverNavigationStepViewModel LastRunStep { get; set; }
        private ToolDriverManager _toolDriverManager;
        public Solrato.Platform20.Common.Commands.DelegateCommand ShowAllMdlCommand { get; set; }

        public bool IsServiceMode
        {
            // True only for the two Solrato service levels. It is false while the control
            // software is null, which includes after disposal.
            get { return _controlSoftware?.ServiceMode == ServiceModeLevel.Service || _controlSoftware?.ServiceMode == ServiceModeLevel.Internal; }
        }

        private IDialogService DialogService { get; }

        private CommonViewModelManager CommonViewModelManager { get; }

        private IControlSoftware ControlSoftware { get; }

        private Solrato.Platform20.Common.Logging.ILogHandler LogHandler { get; }

        private AssayManager AssayManager { get; }

        private SolratoSessionInfo Session { get; }

        public INavigator Navigator { get; }

        /// <summary>
        /// Builds the tool's model for this request, the state context on the tool's first page
        /// and the navigation steps of the tool's page sequence.
        /// </summary>
        public ToolDriverMethodViewModel(Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data.ToolData toolData, MethodTemplate methodTemplate, Guid toolRequestId, IControlSoftware controlSoftware,
            Solrato.Platform20.Control.Interfaces.Navigation.IMainNavigationControl mainNavigationControl, Solrato.Platform20.Common.Notifications.NotificationManager notificationManager, ToolDriverManager toolDriverManager,
            CommonViewModelManager commonViewModelManager, IZoomControl zoom, IDialogService dialogService, Solrato.Platform20.Common.Logging.ILogHandler logHandler,
            AssayManager assayManager, SolratoSessionInfo session, INavigator navigator, Solrato.Platform20.Common.Positioning.RackPositions.RackDefinitions rackDefinitions,
            Solrato.Platform20.Common.Positioning.RackPositions.MultiNeedle needles, IRunMethodTemplateProvider runMethodTemplateProvider)
            : base(methodTemplate, mainNavigationControl)
        {
            _currentToolRequestId = toolRequestId;
            _controlSoftware = controlSoftware;
            _notificationManager = notificationManager;
            _toolDriverManager = toolDriverManager;
            _runMethodTemplateProvider = runMethodTemplateProvider;
            ControlSoftware = controlSoftware;
            CommonViewModelManager = commonViewModelManager;
            Zoom = zoom;
            DialogService = dialogService;
            LogHandler = logHandler;
            AssayManager = assayManager;
            Session = session;
            Navigator = navigator;
            _pageViewModelFactory = new PageViewModelFactory(rackDefinitions, controlSoftware, dialogService, logHandler);

            // The model takes the buffer selector option and the activity's default buffer
            // position at creation, so later buffer changes are applied to the activity by
            // UpdateBufferState, not to this model.
            ToolDriverModel = new ToolDriverModel(toolData, toolRequestId, controlSoftware.Buffer.SelectorOption, 0,
                controlSoftware.GetDefaultBufferPositionForActivity(toolRequestId), logHandler, controlSoftware.InstrumentType);
            DisplayName = ToolDriverModel.Name;

            // Picks the first page of the sequence whose key matches the current sequence name
            // before ':' without regard to case; First throws if no key matches, and
            // FirstOrDefault yields null for an empty page list.
            var firstPage = ToolDriverModel.PageTable[ToolDriverModel.PageTable.Keys.First(key => key.Split(':')[0].Equals(ToolDriverModel.CurrentPageSequence.Split(':')[0], StringComparison.OrdinalIgnoreCase))].FirstOrDefault();
            StateContext = new ToolDriver.Factory.StateContext(ToolDriverModel, firstPage, _pageViewModelFactory.RackDefinitionList, needles, null, controlSoftware, dialogService);
            // Unsubscribed in Dispose(bool); without that the state context would keep this view
            // model alive and still call back into it.
            StateContext.RunStateEventHandler += RunReadyEventHandler;
            _controlSoftware.ServiceModeChanged += ControlSoftwareOnServiceModeChanged;

            ShowNextStepCommand = new Solrato.Platform20.Common.Commands.DelegateCommand(ShowNextStep, CheckShowNextStep);
            ShowPreviousStepCommand = new Solrato.Platform20.Common.Commands.DelegateCommand(ShowPreviousStep, CheckShowPreviousStep);
            ShowCloseCommand = new Solrato.Platform20.Common.Commands.DelegateCommand(ClosePages);
            ShowAllMdlCommand = new Solrato.Platform20.Common.Commands.DelegateCommand(ShowAllMdlCode);

            // Must run after the four commands are created, because LoadPages hands
            // ShowNextStepCommand, ShowPreviousStepCommand and ShowCloseCommand to every step it
            // builds.
            InitializeNavigationPages();
        }

        /// <summary>
        /// Runs when the options page reports a new choice: it drops steps from the current index
        /// on, switches the model to the chosen sequence, and appends its steps. It then recomputes
        /// step times and the queued run times.
        /// </summary>
        public void Reload(OptionsPageViewModel optionsPageViewModel)
        {
            RemoveAllPagesFrom(NavigationSteps.IndexOf(CurrentStep));

            OptionViewModel selectedOption = optionsPageViewModel.CheckedOption;
            // LoadPages takes the sequence directly, but the page-table lookup below and later
            // calls such as ShowAllMdlCode read CurrentPageSequence, so it is updated first.
            ToolDriverModel.CurrentPageSequence = selectedOption.Sequence;

            LoadPages(selectedOption.Sequence);

            // The key is matched by its name before ':', ignoring case, as LoadPages does, so
            // "SEQ" also matches "SEQ:2" but not "SEQ2".
            var pageList = ToolDriverModel.PageTable[ToolDriverModel.PageTable.Keys.First(key => key.Split(':')[0].Equals(ToolDriverModel.CurrentPageSequence.Split(':')[0], StringComparison.OrdinalIgnoreCase))];
            ToolDriverModel.GetTimeOfAllSteps(ToolDriverModel.PageTable, pageList, ToolDriverModel.ToolRuntimePredictor);
            _controlSoftware.UpdateAllQueuedRunTimes();
        }

        /// <summary>
        /// Does nothing when no run step has been recorded or its content is not a
        /// RunPageViewModel.
        /// </summary>
        public void SetCurrentUserInputRequiredNotificationConfirmed()
        {
            (LastRunStep?.Content as RunPageViewModel)?.SetCurrentNotificationConfirmed();
        }

        /// <summary>
        /// Target of ShowCloseCommand, which LoadPages attaches only to the last step; completion
        /// is reported before disposal, while the request id and manager are still in use.
        /// </summary>
        public void ClosePages()
        {
            SetCurrentUserInputRequiredNotificationConfirmed();
            _toolDriverManager.ToolCompletedSuccessfully(_currentToolRequestId);
            Dispose();
        }

        /// <summary>
        /// Indices start at 1, so back is off on the first step (Index 1) and on any run page.
        /// </summary>
        protected bool CheckShowPreviousStep()
        {
            if (CurrentStep == null)
            {
                return false;
            }

            return CurrentStep.Index > 1 && !(CurrentStep.Content.Model is RunPage);
        }

        /// <summary>
        /// Run pages enable Next only once the run state is Ready; options pages always allow it;
        /// any other page allows it unless it is the last step, e.g. with 3 steps, Index 3 returns
        /// false.
        /// </summary>
        protected bool CheckShowNextStep()
        {
            if (CurrentStep == null)
            {
                return false;
            }

            if (CurrentStep.Content.Model is RunPage)
            {
                if (StateContext.CurrentRunState == RunState.Ready)
                {
                    return true;
                }

                return false;
            }

            if (CurrentStep.Content.Model is OptionsPage)
            {
                return true;
            }

            // Last step
            if (CurrentStep.Index != NavigationSteps.Count)
            {
                return true;
            }

            return false;
        }

        protected virtual void ShowNextStep()
        {
            // Compares the enum values as integers: when the page supports buffer selection and
            // the chosen selector option ranks below the page's buffer position, the user is asked
            // to pick a tube and the step does not change.
            if (CurrentStep.Content.Model.SupportBufferSelection && (int)_controlSoftware.Buffer.SelectorOption < (int)CurrentStep.Content.Model.BufferPosition)
            {
                DialogService.ShowMessageBoxInfo("Select buffer tube to use for standby.");
                return;
            }

            ToolDriverNavigationStepViewModel destinationStep = GetNextStep();

            // A false result from the state context leaves CurrentStep, the commands and the
            // buffer state untouched.
            if (!StateContext.ChangePage(destinationStep.Content.Model, _currentToolRequestId, _controlSoftware.Buffer.SelectorOption))
            {
                return;
            }

            // The destination page is initialized before it becomes current, so bindings to
            // CurrentStep see a prepared page.
            destinationStep.InitializePage();
            CurrentStep = destinationStep;

            UpdateCommands();
            // Buffer state is recomputed from the pages of all steps, not only those of the
            // current sequence.
            UpdateState(CurrentStep?.Content);
            SetCurrentUserInputRequiredNotificationConfirmed();
        }

        protected override void ShowPreviousStep()
        {
            PageBase currentStepModel = CurrentStep.Content.Model;
            if (currentStepModel is PositioningPage)
            {
                // Leaving a positioning page backwards discards its placements, so the user must
                // confirm; Cancel keeps the step.
                DialogResponse response = DialogService.ShowMessageBoxOkCancel("Any changes in well positioning and tray position will be reset to default values.");
                if (response == DialogResponse.Cancel)
                {
                    return;
                }
            }

            CurrentStep = GetPreviousStep();
            if (CurrentStep != null)
            {
                // Going back sets the state context's page directly instead of calling ChangePage,
                // so no page-change check is made in this direction.
                StateContext.CurrentPageBase = CurrentStep.Content.Model;
            }

            UpdateCommands();

            CurrentStep?.PreviousStepSelected();
            UpdateState(CurrentStep?.Content);
        }

        public IZoomControl Zoom { get; }

        protected void LoadPages(string currentPageSequence)
        {
            // Names are compared only up to the first ':' and case-insensitively, so "run" and
            // "RUN:2" count as the same sequence; exactly one such key must exist.
            var foundSequenceNames = ToolDriverModel.PageTable.Keys.Where(n => n.Split(':')[0].Equals(currentPageSequence.Split(':')[0], StringComparison.OrdinalIgnoreCase)).ToList();
            if (foundSequenceNames.Count == 0)
            {
                throw new ConfigurationErrorsException("The tool page sequence '" + currentPageSequence + "' cannot be found.");
            }
            if (foundSequenceNames.Count > 1)
            {
                throw new ConfigurationErrorsException("The tool page sequence '" + currentPageSequence + "' is found more than once.");
            }
            // The lookup uses the single key found by the split-name match in the uniqueness
            // check above.
            var pageList = ToolDriverModel.PageTable[foundSequenceNames[0]];
            foreach (var page in pageList)
            {
                // Each page is wrapped by the factory, and the page type decides how the step is
                // added; steps are numbered NavigationSteps.Count + 1, so indices run from 1 in
                // load order across recursive calls.
                PageBaseViewModel pageViewModel = _pageViewModelFactory.CreateInstance(page, MainNavigationControl, _notificationManager, Model);
                switch (page.ToolPageType)
                {
                    case "RUN":
                        {
                            var runPage = (RunPage)page;
                            if (runPage.ShowCurves)
                            {
                                var runViewModel = CommonViewModelManager.CreateRunViewModel(MainNavigationControl, null, Zoom, AssayManager, _controlSoftware, _runMethodTemplateProvider, Session, Navigator, DialogService, LogHandler);
                                ((RunWithCurvesViewModel)pageViewModel).RunViewModel = runViewModel;

                                NavigationSteps.Add(new ToolDriverNavigationStepViewModel(pageViewModel, page.Title, NavigationSteps.Count + 1, ShowNextStepCommand, ShowPreviousStepCommand, DisplayName));
                            }
                            else
                            {
                                NavigationSteps.Add(new ToolDriverNavigationStepViewModel(pageViewModel, page.Title, NavigationSteps.Count + 1, ShowNextStepCommand, ShowPreviousStepCommand, DisplayName));
                            }

                            // A run step placed right after an options step becomes LastRunStep,
                            // and the options step gets its Next button back.
                            if (NavigationSteps.Count > 1 && NavigationSteps[NavigationSteps.Count - 2].Content is OptionsPageViewModel) // Previous step
                            {
                                var curStep = NavigationSteps[NavigationSteps.Count - 1];
                                if (curStep.Content is RunPageViewModel || curStep.Content is RunWithCurvesViewModel)
                                {
                                    LastRunStep = curStep;
                                }
                                HandleButtonsInOptionList();
                            }
                        }
                        break;
                    case "POSITIONING":
                        NavigationSteps.Add(new ToolDriverNavigationStepViewModel(pageViewModel, page.Title, NavigationSteps.Count + 1, ShowNextStepCommand, ShowPreviousStepCommand, DisplayName));
                        break;

                    case "OPTIONLIST":
                        {
                            var checkBoxStep = new ToolDriverNavigationStepViewModel(pageViewModel, pageViewModel.Title, NavigationSteps.Count + 1, ShowNextStepCommand, ShowPreviousStepCommand, DisplayName);
                            if (pageViewModel is OptionsPageViewModel)
                            {
                                ((OptionsPageViewModel)pageViewModel).Callback = this;
                            }
                            NavigationSteps.Add(checkBoxStep);

                            var optionsPage = (OptionsPage)page;
                            // The checked option wins over the default; if neither exists, the
                            // steps for this option list end here.
                            var selectedOption = optionsPage.OptionList.FirstOrDefault(x => x.Checked) ?? optionsPage.OptionList.FirstOrDefault(x => x.IsDefault);
                            if (selectedOption != null)
                            {
                                // Recursion inserts the chosen sequence's steps right after the
                                // option-list step; the nested call also runs the buffer update
                                // and the button pass below, and the outer call repeats that pass
                                // over the longer list.
                                LoadPages(selectedOption.Sequence);
                            }
                        }
                        break;

                    default:
                        if (pageViewModel is CheckBoxPageViewModel)
                        {
                            ((CheckBoxPageViewModel)pageViewModel).UpdateStateCallback = this;
                        }
                        NavigationSteps.Add(new ToolDriverNavigationStepViewModel(pageViewModel, pageViewModel.Title, NavigationSteps.Count + 1, ShowNextStepCommand, ShowPreviousStepCommand, DisplayName));

                        foreach (var experimentName in NavigationSteps[NavigationSteps.Count - 1].Content.Model.ExperimentList)
                        {
                            if (NavigationSteps[NavigationSteps.Count - 1].Content.Model.RuntimePredictor != null)
                            {
                                // Each experiment is registered under the page name joined
                                // directly to the experiment name, e.g. page "Prime" with
                                // experiment "Wash" gives "PrimeWash".
                                NavigationSteps[NavigationSteps.Count - 1].Content.Model.RuntimePredictor.TimeOfAllSteps.AddExperiment(NavigationSteps[NavigationSteps.Count - 1].Content.Model.Name + experimentName.Name, experimentName.Time);
                            }
                        }
                        HandleButtonsInOptionList();
                        break;
                }
            }

            // Only this call's page list is used here, so a nested call sets the buffer from the
            // option's sequence before the outer call sets it from its own pages.
            UpdateBufferState(pageList);

            // CurrentStep is set only on the first load; a reload keeps the step the user is on.
            if (NavigationSteps.Count > 0 && CurrentStep == null)
            {
                CurrentStep = NavigationSteps[0];
                NavigationSteps[0].ShowBackButton = false;
            }

            bool firstRunFound = false;
            for (int i = 1; i < NavigationSteps.Count; i++)
            {
                // Back is hidden on run steps and on the step right after a run. The label of the
                // step before a run is chosen here: "Ready to start" before the first run and
                // "Start run" before later ones. For steps [Options, Run, Run], step 1 reads
                // "Ready to start" and step 2 "Start run".
                NavigationSteps[i].ShowBackButton = !NavigationSteps[i].IsRun && !NavigationSteps[i - 1].IsRun;
                if (NavigationSteps[i].IsRun)
                {
                    if (firstRunFound)
                    {
                        NavigationSteps[i - 1].ToolTipContent = "Start run";
                        NavigationSteps[i - 1].AccessTextContent = "_Start run";
                    }
                    else
                    {
                        NavigationSteps[i - 1].ToolTipContent = "Ready to start";
                        NavigationSteps[i - 1].AccessTextContent = "_Ready to start";
                        firstRunFound = true;
                    }
                }
                else
                {
                    NavigationSteps[i - 1].ToolTipContent = "Next";
                    NavigationSteps[i - 1].AccessTextContent = "_Next";
                }
            }
            var lastStep = NavigationSteps.Last();
            lastStep.IsLastStep = true;
            lastStep.ShowNextButton = false;
            lastStep.CloseCommand = ShowCloseCommand;
            var runPageViewModel = lastStep.Content as RunPageViewModel;
            // The last step never shows Next; Close shows unless it is a run, in which case only a
            // RunPageViewModel whose page asks for user confirmation before close shows it.
            lastStep.ShowCloseButton = !lastStep.IsRun || (runPageViewModel != null && lastStep.Content.Model.UserConfirmationBeforeClose);
        }

        /// <summary>
        /// Nothing is done when no buffer selector is in use. Otherwise the first non-None final
        /// buffer position across the pages takes precedence over the first non-None plain buffer
        /// position. For example, with buffer positions [None, X, Y] and final positions [None,
        /// None, Z], Z is chosen; with no final position, X is chosen.
        /// </summary>
        private void UpdateBufferState(IList<PageBase> pageList)
        {
            if (_controlSoftware.Buffer.SelectorOption == BufferSelectorOption.None)
            {
                return;
            }

            BufferPosition bufferPosition = BufferPosition.None;
            BufferPosition finalBufferPosition = BufferPosition.None;

            foreach (var page in pageList)
            {
                if (finalBufferPosition == BufferPosition.None)
                {
                    finalBufferPosition = page.FinalBufferPosition;
                }

                if (bufferPosition == BufferPosition.None)
                {
                    bufferPosition = page.BufferPosition;
                }
            }

            foreach (var page in pageList)
            {
                // Each page learns whether any page of the list defines a final buffer position.
                page.IsFinalBufferPositionDefined = finalBufferPosition != BufferPosition.None;
            }

            BufferPosition currentPageBufferPosition = finalBufferPosition;
            if (finalBufferPosition == BufferPosition.None)
            {
                currentPageBufferPosition = bufferPosition;
            }

            if (currentPageBufferPosition != BufferPosition.None)
            {
                var pageActivity = _controlSoftware.GetInstrumentActivity(ToolDriverModel.RequestId);
                // Queued run times are recomputed only when the activity's buffer position
                // actually changes.
                if (pageActivity.BufferPosition != currentPageBufferPosition)
                {
                    pageActivity.BufferPosition = currentPageBufferPosition;
                    _controlSoftware.UpdateAllQueuedRunTimes();
                }
            }
        }

        private void HandleButtonsInOptionList()
        {
            // Acts only when the step just added follows an options step.
            if (NavigationSteps.Count > 1 && NavigationSteps[NavigationSteps.Count - 2].Content is OptionsPageViewModel) // Previous step
            {
                int optionListButtonIndex = NavigationSteps.Count - 2;
                NavigationSteps[optionListButtonIndex].ShowCloseButton = false; // Because it's alway false when added.
                NavigationSteps[optionListButtonIndex].ShowNextButton = true; // Because the options page can have runs.
            }
        }

        private void ShowAllMdlCode()
        {
            // Copies the current sequence's pages so appending the option's pages does not change
            // the page table's own list.
            var pageList = new List<PageBase>(ToolDriverModel.PageTable[ToolDriverModel.PageTable.Keys.First(key => key.Split(':')[0].Equals(ToolDriverModel.CurrentPageSequence.Split(':')[0], StringComparison.OrdinalIgnoreCase))]);
            var optionsPage = pageList[pageList.Count - 1] as OptionsPage;
            if (optionsPage != null)
            {
                // When the last page is an options page, the checked option's pages are appended.
                // The option's sequence is looked up by exact key equal to its upper-cased name,
                // unlike the prefix match used elsewhere. First throws if no option is checked or
                // no key matches.
                OptionItem selectedOption = optionsPage.OptionList.First(o => o.Checked);
                var selectedOptionPageList = ToolDriverModel.PageTable.First(p => p.Key.Equals(selectedOption.Sequence.ToUpperInvariant())).Value;
                pageList.AddRange(selectedOptionPageList);
            }
            var mdlTextForAllRuns = ToolDriverModel.BuildMdlForAllRuns(ToolDriverModel.PageTable, pageList, this.ToolDriverModel, StateContext.RackDefinitionList, StateContext.Needles, ControlSoftware);
            DialogService.ShowModalDialog(new ShowMdlDialogViewModel("MDL generated for all runs", mdlTextForAllRuns));
        }

        private void RunReadyEventHandler(object sender, EventArgs e)
        {
            bool isRunPage = CurrentStep.Content is RunPageViewModel;
            // Auto-advance happens only when the run is Ready on a RunPageViewModel step that is
            // not the last one; the step is recorded as LastRunStep before moving on.
            if (StateContext.CurrentRunState == RunState.Ready && isRunPage && CurrentStep.Index < NavigationSteps.Count)
            {
                LastRunStep = CurrentStep;
                ShowNextStep();
            }

            // Raised in every case so the Next button follows the run state even when no automatic
            // move occurs.
            ShowNextStepCommand.RaiseCanExecuteChanged();
        }

        private void InitializeNavigationPages()
        {
            // A fresh collection is created before the first load, since LoadPages only appends to
            // it.
            NavigationSteps = new System.Collections.ObjectModel.ObservableCollection<ToolDriverNavigationStepViewModel>();
            LoadPages(ToolDriverModel.CurrentPageSequence);
        }

        /// <summary>
        /// Hides the base Dispose; the _disposed flag keeps the unhooking in Dispose(bool) to a
        /// single pass when it is reached again.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            base.Dispose();
        }

        /// <summary>
        /// Unhooks both event sources and drops references on the first call only;
        /// base.Dispose(disposing) is called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (StateContext != null)
                    {
                        StateContext.RunStateEventHandler -= RunReadyEventHandler;
                        StateContext = null;
                    }

                    if (_controlSoftware != null)
                    {
                        _controlSoftware.ServiceModeChanged -= ControlSoftwareOnServiceModeChanged;
                        _controlSoftware = null;
                    }

                    _pageViewModelFactory = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called by an OptionsPageViewModel whose Callback was set in LoadPages.
        /// </summary>
        public void SelectedOptionChanged(OptionsPageViewModel optionsPageViewModel)
        {
            Reload(optionsPageViewModel);
        }

        private void ControlSoftwareOnServiceModeChanged(object sender, EventArgs eventArgs)
        {
            // Re-raises IsServiceMode so bindings read the new level from the control software.
            RaisePropertyChanged(() => IsServiceMode);
        }

        /// <summary>
        /// Called by checkbox pages; the source argument is not used, and the buffer state is
        /// recomputed from the models of all current steps.
        /// </summary>
        public void UpdateState(PageBaseViewModel source)
        {
            List<PageBase> pageList = NavigationSteps.Select(s => s.Content.Model).ToList();
            UpdateBufferState(pageList);
        }
    }
}
