/*
 * Holds the four lists shown in the add-activity view: system setup tools, maintenance tools,
 * service tools and methods. Init rebuilds them from scratch. It first adds fixed system setup
 * entries, some of them gated by features, and one item per tool from the pipeline stage, filed by
 * category into private working lists. It then adds the method entries and builds the public lists
 * by filtering and sorting the working lists. Init runs from the constructor, whenever the tools
 * stage changes and on configuration reload, while a buffer state change only refilters. Reminder
 * lookup and the last-run tool tips read the already filtered public lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Common.Features;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Business;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityAddItem;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.DAL.Entity.Models;
using JetBrains.Annotations;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.ViewModels
{
    /// <summary>
    /// ViewModel for <see cref="Views.InstrumentActionAddView"/>.
    /// </summary>
    public class InstrumentActionAddViewModel : ValidatingViewModel
    {
        private IList<InstrumentActionAddItemViewModel> _systemSetupTools;
        private IList<InstrumentActionAddItemViewModel> _maintenanceTools;
        private IList<InstrumentActionAddItemViewModel> _serviceTools;
        private IList<InstrumentActionAddItemViewModel> _methods;
        /// <summary>
        /// The three working lists collect every item before filtering; the public lists are
        /// rebuilt from them on each refilter.
        /// </summary>
        private readonly List<InstrumentActionAddItemViewModel> _serviceToolsUnsorted;
        private readonly List<InstrumentActionAddItemViewModel> _maintenanceToolsUnsorted;
        private readonly List<InstrumentActionAddItemViewModel> _systemSetupToolsUnfiltered;
        /// <summary>
        /// Routes each tool to its working list by presentation category; a tool whose category is
        /// not one of these three makes the indexer in AddTools throw KeyNotFoundException.
        /// </summary>
        private readonly IReadOnlyDictionary<ToolPresentationCategory, IList<InstrumentActionAddItemViewModel>> _categoryToListMap;
        private readonly IPipelineStage<IEnumerable<ToolData>> _tools;
        /// <summary>
        /// The reaction is held in a field so it stays alive; per the justification it stops once
        /// garbage collected.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0052:Remove unread private members", Justification = "The reaction will stop when the pipeline stage is garbage collected")]
        private readonly IPipelineStage _instrumentToolChangeReaction;
        private readonly InstrumentActionDataManager _instrumentActionDataManager;
        private IControlSoftware _controlSoftware;
        private IMainNavigationControl _mainNavigationControl;
        private readonly InstrumentActionAddItemViewModelFactory _instrumentActionAddItemViewModelFactory;
        private readonly IFeatureManager _featureManager;

        #region Lists

        /// <summary>
        /// A list of the system setup tools shown in the view
        /// </summary>
        public IList<InstrumentActionAddItemViewModel> SystemSetupTools 
        {
            get { return _systemSetupTools; }

            private set
            {
                _systemSetupTools = value;
                RaisePropertyChanged(() => SystemSetupTools);
            }
        }

        /// <summary>
        /// A list of the maintenance tools shown in the view
        /// </summary>
        public IList<InstrumentActionAddItemViewModel> MaintenanceTools
        {
            get { return _maintenanceTools; }

            private set
            {
                _maintenanceTools = value;
                RaisePropertyChanged(() => MaintenanceTools);
            }
        }

        /// <summary>
        /// A list of the service tools shown in the view
        /// </summary>
        public IList<InstrumentActionAddItemViewModel> ServiceTools
        {
            get { return _serviceTools; }

            private set
            {
                _serviceTools = value;
                RaisePropertyChanged(() => ServiceTools);
            }
        }

        /// <summary>
        /// A list of the methods shown in the view
        /// </summary>
        public IList<InstrumentActionAddItemViewModel> Methods
        {
            get { return _methods; }

            private set
            {
                _methods = value;
                RaisePropertyChanged(() => Methods);
            }
        }

        /// <summary>
        /// Determines if Service Mode is enabled
        /// </summary>
        public bool IsServiceMode
        {
            // Both the Service and the Internal level count as service mode; every other level
            // does not.
            get { return _controlSoftware.ServiceMode == ServiceModeLevel.Service || _controlSoftware.ServiceMode == ServiceModeLevel.Internal; }
        }

        /// <summary>
        /// Determines if the methods functionality is allowed
        /// </summary>
        public bool IsMethodsAllowed
        {
            get { return _mainNavigationControl.IsMethodsFunctionalityAllowed; }
        }

        #endregion

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="mainNavigationControl">The main navigation control</param>
        /// <param name="controlSoftware">The control software</param>
        /// <param name="tools">The available tools which may be run on the instrument</param>
        /// <param name="instrumentActionDataManager">The data manager</param>
        /// <param name="instrumentActionAddItemViewModelFactory">The factory to create the items for the tool box</param>
        /// <param name="featureManager">The feature manager</param>
        public InstrumentActionAddViewModel(IMainNavigationControl mainNavigationControl, IControlSoftware controlSoftware, IPipelineStage<IEnumerable<ToolData>> tools, InstrumentActionDataManager instrumentActionDataManager, InstrumentActionAddItemViewModelFactory instrumentActionAddItemViewModelFactory, IFeatureManager featureManager)
        {
            // The working lists must exist before the map below and before Init, which reads their
            // Count and adds through the map.
            _serviceToolsUnsorted = new List<InstrumentActionAddItemViewModel>();
            _maintenanceToolsUnsorted = new List<InstrumentActionAddItemViewModel>();
            _systemSetupToolsUnfiltered = new List<InstrumentActionAddItemViewModel>();

            // The map holds the same list instances as the fields, so adding through the map fills
            // the fields.
            _categoryToListMap = new Dictionary<ToolPresentationCategory, IList<InstrumentActionAddItemViewModel>>
                                            {
                                                {ToolPresentationCategory.Service, _serviceToolsUnsorted},
                                                {ToolPresentationCategory.Maintenance, _maintenanceToolsUnsorted},
                                                {ToolPresentationCategory.SystemSetup, _systemSetupToolsUnfiltered}
                                            };

            // Only this public list is created up front; the other public lists stay null until
            // the first Init assigns them.
            _systemSetupTools = new List<InstrumentActionAddItemViewModel>();

            _controlSoftware = controlSoftware;
            _mainNavigationControl = mainNavigationControl;
            _tools = tools;
            _instrumentActionDataManager = instrumentActionDataManager;
            _instrumentActionAddItemViewModelFactory = instrumentActionAddItemViewModelFactory;
            // The feature manager is the only dependency checked for null here, since Init queries
            // it at once.
            _featureManager = featureManager ?? throw new ArgumentNullException("featureManager");

            // The reaction reruns Init whenever the tools stage changes, and the direct call fills
            // the lists immediately.
            _instrumentToolChangeReaction = PipelineCore.CreateReaction(tools, Init);

            Init();

            // The handlers are only subscribed when control software was given, and Dispose
            // removes the same four.
            if (_controlSoftware != null)
            {
                _controlSoftware.ServiceModeChanged += ControlSoftwareOnServiceModeChanged;
                _controlSoftware.ConfigurationReloaded += ControlSoftwareConfigurationReloaded;
                _controlSoftware.Buffer.BufferStateChanged += ControlSoftwareBufferStateChanged;
                _controlSoftware.Instrument.CurrentInstrumentChanged += ControlSoftwareCurrentInstrumentChanged;
            }
        }

        /// <summary>
        /// Creates and adds the provided reminder tool to the run queue
        /// </summary>
        /// <param name="reminderToolType"></param>
        public bool AddReminderTool(ReminderToolType reminderToolType)
        {
            // The tool id depends on both the reminder type and the current instrument type.
            var toolId = InstrumentActionAddItemUtilities.GetToolIdFromReminderType(reminderToolType, _controlSoftware.GetDalInstrumentType());
            var ireminderTool = GetReminderAddItem(toolId);
            if (ireminderTool != null)
            {
                // Starts adding the matched item as it would from the view, then reports true;
                // false means no visible item had that id.
                ireminderTool.InitInstrumentAction();
                return true;
            }
            return false;
        }

        [CanBeNull]
        private InstrumentActionAddItemViewModel GetReminderAddItem(string toolId)
        {
            // Maintenance is searched first, then service, then system setup, so an id present in
            // several lists resolves to the earliest.
            var tool = GetMaintenanceItem(toolId);
            if (tool == null)
            {
                tool = GetServiceItem(toolId);
            }
            if (tool == null)
            {
                tool = GetSystemSetupItem(toolId);
            }
            return tool;
        }

        private InstrumentActionAddItemViewModel GetMaintenanceItem(string toolId)
        {
            if (!string.IsNullOrEmpty(toolId))
            {
                // Searches the filtered public list, so an item hidden by the buffer filter is not
                // found; null items and items with empty template ids are skipped, and ids compare
                // ordinally.
                return MaintenanceTools.Where(viewModel => !string.IsNullOrEmpty(viewModel?.ToolTemplateId)).FirstOrDefault(viewModel => viewModel.ToolTemplateId.Equals(toolId, StringComparison.Ordinal));
            }

            return null;
        }

        private InstrumentActionAddItemViewModel GetServiceItem(string toolId)
        {
            if (!string.IsNullOrEmpty(toolId))
            {
                return ServiceTools.Where(viewModel => !string.IsNullOrEmpty(viewModel?.ToolTemplateId)).FirstOrDefault(viewModel => viewModel.ToolTemplateId.Equals(toolId, StringComparison.Ordinal));
            }

            return null;
        }

        private InstrumentActionAddItemViewModel GetSystemSetupItem(string toolId)
        {
            if (!string.IsNullOrEmpty(toolId))
            {
                return SystemSetupTools.Where(viewModel => !string.IsNullOrEmpty(viewModel?.ToolTemplateId)).FirstOrDefault(viewModel => viewModel.ToolTemplateId.Equals(toolId, StringComparison.Ordinal));
            }
            return null;
        }

        private void Init()
        {
            // The working lists are only non-empty after an earlier Init, which has also assigned
            // all four public lists, so the first run never calls Clear on a null list.
            if (_serviceToolsUnsorted.Count > 0 || _maintenanceToolsUnsorted.Count > 0 || _systemSetupToolsUnfiltered.Count > 0)
            {
                _serviceToolsUnsorted.Clear();
                _maintenanceToolsUnsorted.Clear();
                _systemSetupToolsUnfiltered.Clear();

                // The old public list instances are emptied before being replaced, so anything
                // still holding them sees empty lists.
                SystemSetupTools.Clear();
                MaintenanceTools.Clear();
                ServiceTools.Clear();
                Methods.Clear();
            }

            // The first two steps only fill the working lists, and methods are assigned directly,
            // so the sort and filter step must come last.
            AddSingleStepActivities();
            AddTools();
            AddMethods();
            SortAndFilterToolsLists();
        }

        private void SortAndFilterToolsLists()
        {
            // Each list is replaced by a new instance, which raises PropertyChanged, and keeps
            // only items supporting the current buffer option. OrderBy is stable, so equal
            // priorities keep insertion order, with single-step entries before tools. Example:
            // priorities 10, 20 and 30 plus a tool with order 15 give 10, 15, 20, 30.
            MaintenanceTools = new List<InstrumentActionAddItemViewModel>(_maintenanceToolsUnsorted.Where(x => x.SupportsInstrumentBufferSelectorOption).OrderBy(t => t.Priority).ToList());
            ServiceTools = new List<InstrumentActionAddItemViewModel>(_serviceToolsUnsorted.Where(x => x.SupportsInstrumentBufferSelectorOption).OrderBy(t => t.Priority).ToList());
            SystemSetupTools = new List<InstrumentActionAddItemViewModel>(_systemSetupToolsUnfiltered.Where(x => x.SupportsInstrumentBufferSelectorOption).OrderBy(t => t.Priority).ToList());
        }

        private void AddSingleStepActivities()
        {
            // These priorities place the built-in entries among the tools; the checkpoint's 300
            // puts it after every entry with a lower value.
            var tool = _instrumentActionAddItemViewModelFactory.CreateInstrumentActionAddItemViewModel(InstrumentActionAddItem.InstrumentActionAddType.SetAnalysisTemperature, "Set flow cell temperature", "Adds a flow cell temperature change to the activity queue.", 10, "SetTemperatureIconSm");
            _systemSetupToolsUnfiltered.Add(tool);
            tool = _instrumentActionAddItemViewModelFactory.CreateInstrumentActionAddItemViewModel(InstrumentActionAddItem.InstrumentActionAddType.SetTrayTemperature, "Set sample compartment temperature", "Adds a sample compartment temperature change to the activity queue.", 20, "SetTemperatureIconSm");
            _systemSetupToolsUnfiltered.Add(tool);
            tool = _instrumentActionAddItemViewModelFactory.CreateInstrumentActionAddItemViewModel(InstrumentActionAddItem.InstrumentActionAddType.ChipManagement, "Change chip", "Adds a chip dock or undock to the activity queue.", 30, "ChangeChipIconSm");
            _systemSetupToolsUnfiltered.Add(tool);

            // The immobilization checkpoint entry only appears when that feature is available.
            if (_featureManager.IsAvailableFeature(ControlActionFeatureValue.ImmobilizationCheckpoint))
            {
                tool = _instrumentActionAddItemViewModelFactory.CreateInstrumentActionAddItemViewModel(InstrumentActionAddItem.InstrumentActionAddType.ImmobilizationCheckpoint, "Immobilization checkpoint", "Adds an immobilization checkpoint to the activity queue.", 300, "ImmobilizationCheckpointIcon");
                _systemSetupToolsUnfiltered.Add(tool);
            }
        }

        private void AddTools()
        {
            // Reads the stage's current value, so each Init reflects the tools available at that
            // moment.
            foreach (var tool in _tools.GetValue())
            {
                var addItemViewModel = _instrumentActionAddItemViewModelFactory.CreateToolInstrumentActionAddItemViewModel(tool);
                _categoryToListMap[tool.ToolPresentationData.Category].Add(addItemViewModel);
            }
        }

        private void AddMethods()
        {
            var methods = new List<InstrumentActionAddItemViewModel>();

            // Methods are not filtered or sorted; they keep this order, with interactive run first
            // when its feature is available, then the method entry.
            if (_featureManager.IsAvailableFeature(ControlActionFeatureValue.InteractiveRun))
            {
                methods.Add(_instrumentActionAddItemViewModelFactory.CreateInstrumentActionAddItemViewModel(InstrumentActionAddItem.InstrumentActionAddType.InteractiveRun, "Interactive run", "Starts an interactive run", 10, "InteractiveRunIconSm"));
            }

            methods.Add(_instrumentActionAddItemViewModelFactory.CreateInstrumentActionAddItemViewModel(InstrumentActionAddItem.InstrumentActionAddType.MethodOpen, "Method", "Relocates to the Methods workspace where a method can be opened.", 20, "MethodIconSm"));
            Methods = methods;
        }

        private void ControlSoftwareOnServiceModeChanged(object sender, EventArgs eventArgs)
        {
            // IsServiceMode is computed on each read, so only a change notification is needed.
            RaisePropertyChanged(() => IsServiceMode);
        }

        private void ControlSoftwareConfigurationReloaded(object sender, EventArgs e)
        {
            // A configuration reload rebuilds every list, including the built-in entries and
            // methods.
            Init();
        }

        private void ControlSoftwareBufferStateChanged(object sender, BufferStateChangedEventArgs e)
        {
            // The lists are refiltered for the new buffer option before the instrument is told the
            // position and option were received.
            SortAndFilterToolsLists();
            _controlSoftware.SendBufferPositionAndOptionReceiveConfirmationToInstrument(e.Position, e.Option);
        }

        /// <summary>
        /// Guards the cleanup so a second Dispose skips it, while base.Dispose is still called
        /// every time.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Disposes the instance of this view model.
        /// </summary>
        /// <param name="disposing">True if disposing, false if from the destructor.</param>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Each list is emptied and then set to null through its setter, so bound views
                    // get a change notification.
                    if (MaintenanceTools != null)
                    {
                        MaintenanceTools.Clear();
                    }
                    MaintenanceTools = null;

                    if (ServiceTools != null)
                    {
                        ServiceTools.Clear();
                    }
                    ServiceTools = null;

                    if (SystemSetupTools != null)
                    {
                        SystemSetupTools.Clear();
                    }
                    SystemSetupTools = null;

                    if (Methods != null)
                    {
                        Methods.Clear();
                    }
                    Methods = null;

                    _mainNavigationControl = null;

                    // The same four handlers are removed so the control software no longer holds
                    // this instance through its events.
                    if (_controlSoftware != null)
                    {
                        _controlSoftware.ServiceModeChanged -= ControlSoftwareOnServiceModeChanged;
                        _controlSoftware.ConfigurationReloaded -= ControlSoftwareConfigurationReloaded;
                        _controlSoftware.Buffer.BufferStateChanged -= ControlSoftwareBufferStateChanged;
                        _controlSoftware.Instrument.CurrentInstrumentChanged -= ControlSoftwareCurrentInstrumentChanged;

                        _controlSoftware = null;
                    }
                }

                _disposed = true;
            }
            base.Dispose(disposing);
        }

        private void ControlSoftwareCurrentInstrumentChanged(object sender, EventArgs e)
        {
            // A change of instrument changes which last runs apply, so the tool tips are rebuilt.
            RefreshToolTip();
        }

        /// <summary>
        /// Refreshes the tool tip showing timestamp of the last tool run.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We dont want any exception from this refresh of tool tip. If so the GUI for the run queue get into trouble.")]
        public void RefreshToolTip()
        {
            // Any exception during the refresh is swallowed and the tool tips stay as they were.
            try
            {
                if (_controlSoftware.Instrument.CurrentInstrument != null)
                {
                    // Only maintenance tools get last-run text, taken from the latest runs
                    // recorded for the current instrument.
                    var toolsInfo = _instrumentActionDataManager.GetLatestToolRuns(_controlSoftware.Instrument.CurrentInstrument.InstrumentId);
                    foreach (var tool in MaintenanceTools)
                    {
                        // A run matches when its run type equals the tool's template id; the first
                        // match is used.
                        var toolInfo = toolsInfo.FirstOrDefault(x => x.RunType.TypeOfRun == tool.ToolTemplateId);
                        if (toolInfo != null)
                        {
                            // The start date is shown in local time with the current culture's
                            // general date and long time pattern on a second line after the
                            // purpose.
                            tool.ToolTip = tool.ActionPurpose + "\r\n" + "Last run: " + string.Format(CultureInfo.CurrentCulture, "{0:G}", toolInfo.StartDate.LocalDateTime);
                        }
                        else
                        {
                            tool.ToolTip = tool.ActionPurpose + "\r\n" + "Last run: Tool not run";
                        }
                    }
                }
                else
                {
                    // Without a current instrument the tool tip is just the purpose text.
                    foreach (var tool in MaintenanceTools)
                    {
                        tool.ToolTip = tool.ActionPurpose;
                    }
                }
            }
            catch (Exception)
            {
                // Do nothing
                // We dont want any exception from this refresh of tool tip.
                // If so the GUI for the run queue get into trouble.
            }
        }
    }
}
