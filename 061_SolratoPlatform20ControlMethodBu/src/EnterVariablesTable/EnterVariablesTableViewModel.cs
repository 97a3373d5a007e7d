/*
 * Drives an editable grid for one assay step. Each cycle becomes one row per flow channel,
 * followed by a trailing block of rows with no cycle for entering a new cycle, and each shown
 * parameter descriptor becomes a column. Grid cells come from RowColumnMapping, which asks the
 * column for a cell view model for each row. Register files cells by ParameterKey in KeyToCellMap,
 * so parameter, positioning and channel-use events revalidate only the matching cells. Cycle add,
 * remove and move go through the assay step controller, rerun positioning, rebuild the rows and
 * push a new selection into the shared cycle selection handler, whose SelectionChanged event comes
 * back through SelectionUpdated to mark rows. Pasting is wrapped so positioning stays off and
 * cycles are appended before the data lands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Formatters;
using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderBusiness;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable
{
    /// <summary>
    /// Implements ICellRegistry through Register, and ICycleAdderCallback through
    /// CycleAddedToTable.
    /// </summary>
    public class EnterVariablesTableViewModel : ValidationBase, ICellRegistry, ICycleAdderCallback
    {
        public IFullParameterModel ParameterModel { get; }
        public IAssayStepModel AssayStepController { get; }
        public IRepositioner Repositioner { get; }
        public InstrumentCapabilities InstrumentCapabilities { get; }
        public ObservableCollection<VariableTableRowViewModel> Rows { get; private set; }
        public ObservableCollection<IEnterVariablesColumn> Columns { get; private set; }
        public DynamicDataGridMappedValueHandler RowColumnMapping { get; }
        public ValidationErrorProcessor ErrorProcessor { get; }
        public IPasteWrapper PasteWrapper { get; }
        /// <summary>
        /// Cleared on every row or column rebuild, because its cells belong to the old rows or
        /// columns. Dictionary.Add in Register throws if a key is registered twice between clears.
        /// </summary>
        private readonly Dictionary<ParameterKey, IEnterVariablesCellViewModel> KeyToCellMap = new Dictionary<ParameterKey, IEnterVariablesCellViewModel>();

        public bool IsGxPPublished { get; }

        private Method _method;
        private AssayStep _step;
        private readonly IEnterVariablesViewModelCallBack _enterVariablesViewModelCallBack;
        private readonly EnterVariablesSettings _settings;
        private IPositioningHandler _positioningHandler;
        private ISelectionHandler<CycleIdentifier> _selectionHandler;
        private readonly IControlsHandler _controlsHandler;
        private readonly IDialogService _dialogService;
        private bool _disposed;
        /// <summary>
        /// Row the view is asked to bring into view. It is set after adds, removes, moves and
        /// inserts.
        /// </summary>
        private object _rowToShow;
        private readonly PropertyChangeProperty<bool> _isGxPLocked;
        private bool _isGxPLockable;
        /// <summary>
        /// Shared by every position cell factory. OnPositioningChanged tells it the positions
        /// changed.
        /// </summary>
        private readonly HotelViewModel _positionCellSelectViewModel;
        private CycleNumberColumnViewModel _cycleNumberColumn;
        private NoVariablesColumnViewModel _noVariablesColumn;
        /// <summary>
        /// Set by the SelectedRows setter so that the SelectionUpdated call it triggers does not
        /// raise ClearCellSelection. SelectionUpdated resets it each time it runs. When the setter
        /// returns early for a create-new row, the flag stays set until the next SelectionUpdated.
        /// </summary>
        private bool _selectedFromTable;

        /// <summary>
        /// Write-only; the grid pushes its selected items in. The rows are turned into cycle
        /// identifiers for this step and sent to the shared selection handler.
        /// </summary>
        public IEnumerable<object> SelectedRows
        {
            set
            {
                // A null or empty set clears the shared selection, not only this table's.
                if (value == null || value.ToList().Count == 0)
                {
                    _selectionHandler.ClearSelection();
                    return;
                }

                List<VariableTableRowViewModel> selectedRows = new List<VariableTableRowViewModel>();
                foreach (object item in value)
                {
                    VariableTableRowViewModel rowViewModel = item as VariableTableRowViewModel;
                    // Skips rows without a cycle. Also keeps one row per InstanceId, so selecting
                    // the channel 0 and channel 1 rows of the same cycle yields one identifier.
                    if (rowViewModel?.CycleInstance != null && !selectedRows.Any(r => r.CycleInstance.InstanceId.Equals(rowViewModel.CycleInstance.InstanceId)))
                    {
                        selectedRows.Add(rowViewModel);
                    }
                }

                _selectedFromTable = true;
                // If any collected row is the create-new-cycle row, the shared selection is left
                // as it was.
                if (selectedRows.Any(r => r.IsCreateNewCycleRow))
                {
                    return;
                }

                _selectionHandler.SetSelection(selectedRows.Select(row => new CycleIdentifier(_step.TransientUniqueId, row.CycleInstance.InstanceId)));
            }
        }

        /// <summary>
        /// Used as a signal. The getter always returns a fresh object, and the setter ignores its
        /// value and only raises PropertyChanged, so any binding re-reads it.
        /// </summary>
        public object ClearCellSelection
        {
            get { return new object(); }
            set { RaisePropertyChanged(nameof(ClearCellSelection)); }
        }

        /// <summary>
        /// Combines three sources: base validation errors, parameter-model errors for this step's
        /// cycles, and error information on any position row in any cycle.
        /// </summary>
        public override bool HasErrors
        {
            get
            {
                if (base.HasErrors)
                {
                    return true;
                }

                if (_step == null)
                {
                    return false;
                }

                // Keys with Cycle -1 are left out; negative cycle numbers are the keys
                // GetNewCycleCells treats as new-cycle cells.
                IEnumerable<ValidationError> errors = ParameterModel.GetValidationErrors(k => k.AssayStep == _step.TransientUniqueId && k.Cycle != -1);
                bool anyPositionError = _step.CycleRunCollection.SelectMany(c => c.CycleDataRow.TotalCommandCycleDataList()).SelectMany(d => d.PositionRows).Any(r => r.ErrorInformation != null);
                // The non-short-circuit | evaluates both sides.
                return errors.Any() | anyPositionError;
            }
        }

        public object RowToShow
        {
            get { return _rowToShow; }
            set
            {
                _rowToShow = value;
                RaisePropertyChanged(() => RowToShow);
            }
        }

        public bool IsGxPLocked
        {
            get { return _isGxPLocked.Value; }
            private set { _isGxPLocked.Value = value; }
        }

        /// <summary>
        /// Stores the new flags so the RowColumnMapping callback uses them for cells it creates
        /// later. It also pushes the combined state to every existing cell.
        /// </summary>
        public void GxPLockingChanged(bool isLockable, bool isLocked)
        {
            _isGxPLockable = isLockable;
            IsGxPLocked = isLocked;
            GxPControlState state = new GxPControlState(isLockable, isLocked);
            // Cast throws if RowColumnMapping holds a cell that is not an
            // IEnterVariablesCellViewModel.
            foreach (IEnterVariablesCellViewModel cell in RowColumnMapping.Cells().Cast<IEnterVariablesCellViewModel>())
            {
                cell.GxPStateUpdated(state.Flags);
            }
        }

        /// <summary>
        /// Order matters. The fields read by CreateRows and CreateColumns (_step, _settings,
        /// _method, the handlers) are assigned before Rows and Columns are built. Only
        /// assayStepController and instrumentCapabilities are null-checked; methodBuilderModel,
        /// method and the selection and positioning handlers are dereferenced directly.
        /// </summary>
        public EnterVariablesTableViewModel(MethodBuilderMethod methodBuilderModel, IAssayStepModel assayStepController, InstrumentCapabilities instrumentCapabilities, Method method, AssayStep step, IEnterVariablesViewModelCallBack enterVariablesViewModelCallBack, EnterVariablesSettings settings, IDialogService dialogService, bool isGxPLockable, bool isGxPLocked, bool isGxPPublished)
        {
            // Created first, because IsGxPLocked is read whenever a cell is created.
            _isGxPLocked = CreateProperty(isGxPLocked, nameof(IsGxPLocked));
            ParameterModel = methodBuilderModel.ParameterModel;
            AssayStepController = assayStepController ?? throw new ArgumentNullException(nameof(assayStepController));
            Repositioner = methodBuilderModel.Repositioner;
            InstrumentCapabilities = instrumentCapabilities ?? throw new ArgumentNullException(nameof(instrumentCapabilities));

            ErrorProcessor = new ValidationErrorProcessor(new[] { "Solrato8K", "Solrato1S+" });
            _method = method;
            _step = step;
            _enterVariablesViewModelCallBack = enterVariablesViewModelCallBack;
            _settings = settings;
            _positioningHandler = methodBuilderModel.PositioningHandler;
            _selectionHandler = methodBuilderModel.CycleSelectionHandler;
            _controlsHandler = methodBuilderModel.ControlSolutionHandler;
            _dialogService = dialogService;
            _isGxPLockable = isGxPLockable;
            IsGxPPublished = isGxPPublished;

            _positionCellSelectViewModel = new HotelViewModel(method.Hotel, instrumentCapabilities.Needles, _method.PositioningSettings);
            // The paste wrapper needs the channel count to map grid row indexes to cycles.
            PasteWrapper = new DisablePositioningDuringPaste(_positioningHandler, assayStepController, this, InstrumentCapabilities.FlowSystemCapabilities.NumberOfChannels);
            // Both columns are created once and reused by every CreateColumns call, so
            // ColumnsUpdated does not recreate them.
            _cycleNumberColumn = new CycleNumberColumnViewModel() { IsGroupEnd = true };
            _noVariablesColumn = new NoVariablesColumnViewModel() { IsGroupEnd = true };

            Rows = new ObservableCollection<VariableTableRowViewModel>(CreateRows());//NOSONAR
            Columns = new ObservableCollection<IEnterVariablesColumn>(CreateColumns());
            // The lambda reads _isGxPLockable and IsGxPLocked when each cell is requested, not
            // when the handler is built.
            RowColumnMapping = new DynamicDataGridMappedValueHandler((object column, object row) => ((IEnterVariablesColumn)column).CellViewModel((VariableTableRowViewModel)row, _isGxPLockable, IsGxPLocked));

            // All four subscriptions are removed in Dispose.
            ParameterModel.ParametersChanged += OnParameterChanged;
            _method.ChannelUseChanged += OnChannelUseChanged;
            _selectionHandler.SelectionChanged += SelectionUpdated;
            _positioningHandler.PositioningUpdated += OnPositioningChanged;

            // Syncs IsSelectedOnTray with the selection that already exists. Because
            // _selectedFromTable is false here, this also raises ClearCellSelection.
            SelectionUpdated(_selectionHandler.CurrentSelection);
        }

        /// <summary>
        /// Inserts one cycle, or creates the first one if the step is empty. Positioning then runs
        /// before the rows are rebuilt. The new cycle becomes the only selection and is scrolled
        /// into view.
        /// </summary>
        public void AddCycleBefore()
        {
            // With cycles present but nothing selected, SelectedCycleIdWithLowestIndex returns 0
            // and that id is passed on.
            int cycleId = AssayStepController.NumberOfCycles == 0 ? AssayStepController.AddCycles(1, 0).First() : AssayStepController.AddCycleBefore(SelectedCycleIdWithLowestIndex());
            List<int> addedCycles = new List<int> { cycleId };
            _positioningHandler.RunPositioning();
            CyclesUpdated();
            _selectionHandler.SetSelection(addedCycles.Select(r => new CycleIdentifier(_step.TransientUniqueId, r)));
            ShowSelectedRow();
        }

        /// <summary>
        /// With exactly one selected item, its id is returned without checking that the cycle
        /// exists. With several items, the loop keeps the one at the smallest list index. The start
        /// value Count-1 and the strict comparison mean the last cycle is never chosen by the loop.
        /// Example with 4 cycles and selected cycles at indexes 3 and 1: the result is the id at
        /// index 1. It returns 0 if nothing qualifies.
        /// </summary>
        public int SelectedCycleIdWithLowestIndex()
        {
            if (_selectionHandler.CurrentSelection.Count() == 1)
            {
                return _selectionHandler.CurrentSelection.First().CycleId;
            }

            int lowestIndex = _step.CycleRunCollection.CycleInstanceList.Count - 1;
            int lowestCycleId = 0;
            foreach (CycleIdentifier identifier in _selectionHandler.CurrentSelection)
            {
                if (!_step.CycleRunCollection.TryGetCycleWithId(identifier.CycleId, out CycleInstance cycle))
                {
                    continue;
                }

                int index = _step.CycleRunCollection.CycleInstanceList.IndexOf(cycle);
                if (index >= lowestIndex)
                {
                    continue;
                }

                lowestCycleId = identifier.CycleId;
                lowestIndex = index;
            }

            return lowestCycleId;
        }

        /// <summary>
        /// Mirror of SelectedCycleIdWithLowestIndex. The start value 0 and the strict comparison
        /// mean index 0 is never chosen by the loop. Example: selected cycles at indexes 0 and 2
        /// give the id at index 2. It returns 0 if nothing qualifies.
        /// </summary>
        public int SelectedCycleIdWithHighestIndex()
        {
            if (_selectionHandler.CurrentSelection.Count() == 1)
            {
                return _selectionHandler.CurrentSelection.First().CycleId;
            }

            int highestIndex = 0;
            int highestCycleId = 0;
            foreach (CycleIdentifier identifier in _selectionHandler.CurrentSelection)
            {
                if (!_step.CycleRunCollection.TryGetCycleWithId(identifier.CycleId, out CycleInstance cycle))
                {
                    continue;
                }
                int index = _step.CycleRunCollection.CycleInstanceList.IndexOf(cycle);
                if (index <= highestIndex)
                {
                    continue;
                }
                highestCycleId = identifier.CycleId;
                highestIndex = index;
            }
            return highestCycleId;
        }

        /// <summary>
        /// Both branches amount to AddCycles(1, NumberOfCycles), which appends one cycle after the
        /// last. The steps that follow match AddCycleBefore.
        /// </summary>
        public void AddCycle()
        {
            int cycleId = AssayStepController.NumberOfCycles == 0 ? AssayStepController.AddCycles(1, 0).First() : AssayStepController.AddCycles(1, AssayStepController.NumberOfCycles).First();
            List<int> addedCycles = new List<int> { cycleId };
            _positioningHandler.RunPositioning();
            CyclesUpdated();
            _selectionHandler.SetSelection(addedCycles.Select(r => new CycleIdentifier(_step.TransientUniqueId, r)));
            ShowSelectedRow();
        }

        public void RemoveSelectedCycles()
        {
            if (!_selectionHandler.IsAnyItemSelected())
            {
                return;
            }


            // Only cycles of this step are removed.
            List<CycleIdentifier> itemsToRemove = _selectionHandler.CurrentSelection.Where(s => s.AssayStepId == _step.TransientUniqueId).ToList();

            // Stays 0 if every selected cycle is missing, so the first cycle gets selected
            // afterwards.
            int firstRemovedIndex = 0;

            // Walks the selection backwards. After the loop, firstRemovedIndex holds the index of
            // the first-listed removed cycle at the moment it was removed.
            for (int i = itemsToRemove.Count - 1; i >= 0; i--)
            {
                int cycleIdToDelete = itemsToRemove[i].CycleId;

                if (!_step.CycleRunCollection.TryGetCycleWithId(cycleIdToDelete, out CycleInstance cycleInstance))
                {
                    // A selected cycle that is missing is skipped; the others are still removed.
                    continue;
                }

                // The index is read before the removal, in the current list. Removing one cycle at
                // a time keeps later IndexOf lookups in step with the list.
                int cycleIndex = _step.CycleRunCollection.CycleInstanceList.IndexOf(cycleInstance);
                firstRemovedIndex = cycleIndex;
                AssayStepController.RemoveCycles(new[] { cycleInstance.InstanceId });

                // ToList takes a snapshot because Rows is changed inside the loop. Every channel
                // row of the cycle is removed.
                foreach (VariableTableRowViewModel variableTableRowViewModel in Rows.Where(r => r.CycleInstance?.Equals(cycleInstance) == true).ToList())
                {
                    Rows.Remove(variableTableRowViewModel);
                }

            }

            // A full rebuild follows the per-row removals, so KeyToCellMap is cleared as well.
            CyclesUpdated();
            _positioningHandler.RunPositioning(false, true);

            // With no cycles left, no new selection is set.
            if (_step.CycleRunCollection.CycleInstanceList.Count == 0)
            {
                return;
            }

            // If the removed cycle was the last one, the new last one is selected. Example: 5
            // cycles, removing index 4 leaves Count 4, which equals 4, so index 3 is selected.
            if (firstRemovedIndex > 0 && _step.CycleRunCollection.CycleInstanceList.Count == firstRemovedIndex)
            {
                firstRemovedIndex -= 1;
            }

            // Matches every channel row of the target cycle, one identifier per row. The first of
            // these rows is scrolled into view.
            List<VariableTableRowViewModel> rowsToSelect = Rows.Where(r => r.CycleInstance?.Equals(_step.CycleRunCollection.CycleInstanceList[firstRemovedIndex]) == true).ToList();
            _selectionHandler.SetSelection(rowsToSelect.Select(r => new CycleIdentifier(_step.TransientUniqueId, r.CycleInstance.InstanceId)));
            RowToShow = rowsToSelect.First();
        }

        /// <summary>
        /// Rows are rebuilt and the selection cleared before positioning runs, so the positioning
        /// update revalidates cells against the new, cycle-less rows.
        /// </summary>
        public void RemoveAllCyclesInStep()
        {
            AssayStepController.RemoveAllCycles();
            CyclesUpdated();
            _selectionHandler.ClearSelection();
            _positioningHandler.RunPositioning();
        }

        /// <summary>
        /// Moves this step's selected cycles by stepsToMove each, one at a time, then reruns
        /// positioning and rebuilds and reselects the rows.
        /// </summary>
        public void MoveCycle(AssayStepCycleRunCollection.MoveDirection direction, int stepsToMove)
        {
            List<CycleIdentifier> itemsToMove = _selectionHandler.CurrentSelection.Where(s => s.AssayStepId == _step.TransientUniqueId).ToList();
            //Iterate in reversed order
            if (direction == AssayStepCycleRunCollection.MoveDirection.Down)
            {
                // For Down, the later-listed cycles move first. When the selection is in table
                // order, this keeps a moved cycle from passing the next selected one.
                itemsToMove.Reverse();
            }

            foreach (CycleIdentifier itemToMove in itemsToMove)
            {
                int cycleIdToMove = itemToMove.CycleId;
                AssayStepController.MoveCycle(direction, cycleIdToMove, stepsToMove);
            }
            _positioningHandler.RunPositioning(false, true);
            RecreateAndSelectRows(direction, itemsToMove.Select(c => c.CycleId).ToList());
        }

        /// <summary>
        /// Called through ICycleAdderCallback and by the paste wrapper's AddNewRowAction after
        /// cycles were already added to the model.
        /// </summary>
        public void CycleAddedToTable(IEnumerable<int> cycleIds)
        {
            CycleAdded(cycleIds);
        }

        private void ShowSelectedRow()
        {
            // Takes the minimum identifier under CycleIdentifier's own ordering. Rows are matched
            // on cycle id only, and the first channel row found is shown.
            CycleIdentifier cycleInstance = _selectionHandler.CurrentSelection.Min();
            List<VariableTableRowViewModel> rows = Rows.Where(r => r.CycleInstance?.InstanceId.Equals(cycleInstance.CycleId) == true).ToList();
            if (rows.Count == 0)
            {
                return;
            }

            RowToShow = rows.First();
        }

        /// <summary>
        /// Rebuilds rows, selects every row of the moved cycles, and shows the first match when
        /// moving Up or the last when moving Down, following the moved edge.
        /// </summary>
        private void RecreateAndSelectRows(AssayStepCycleRunCollection.MoveDirection direction, List<int> cycleInstanceId)
        {
            CyclesUpdated();
            IEnumerable<VariableTableRowViewModel> rowsToSelect = Rows.Where(r => r.CycleInstance != null && cycleInstanceId.Contains(r.CycleInstance.InstanceId));
            _selectionHandler.SetSelection(rowsToSelect.Select(r => new CycleIdentifier(_step.TransientUniqueId, r.CycleInstance.InstanceId)));
            RowToShow = direction == AssayStepCycleRunCollection.MoveDirection.Up ? rowsToSelect.First() : rowsToSelect.Last();
        }

        /// <summary>
        /// Rows has a private setter without notification, so the new collection is announced
        /// explicitly. Mappings are cleared first so cells of discarded rows leave KeyToCellMap.
        /// </summary>
        private void CyclesUpdated()
        {
            ClearAllCellMappings();
            Rows = new ObservableCollection<VariableTableRowViewModel>(CreateRows());
            RaisePropertyChanged(() => Rows);
        }

        private void ClearAllCellMappings()
        {
            RowColumnMapping.RemoveAll();
            KeyToCellMap.Clear();
        }

        /// <summary>
        /// Lazy iterator, consumed once by the ObservableCollection constructor. Rows come in cycle
        /// order with channel as the inner loop. Example with 2 cycles and 2 channels: c1/ch0,
        /// c1/ch1, c2/ch0, c2/ch1, then the null-cycle ch0 and ch1 rows.
        /// </summary>
        private IEnumerable<VariableTableRowViewModel> CreateRows()
        {
            foreach (CycleInstance cycle in _step.CycleRunCollection)
            {
                foreach (VariableTableRowViewModel variableRow in CreateCycleRows(cycle))
                {
                    yield return variableRow;
                }
            }

            // Creating a dummy-row for "Append a New Cycle", to enable cell-creation for step-level cells. IE: Solution in Precondition
            if (GetShownParameterDescriptors().ToList().Where(x => x.IsCurrentlyUsed && x.IsCurrentlyVariable && !x.IsParameterOfType<InjectPosition>()).Any())
            {
                foreach (VariableTableRowViewModel variableRow in CreateCycleRows(null))
                {
                    yield return variableRow;
                }
            }
        }

        private IEnumerable<VariableTableRowViewModel> CreateCycleRows(CycleInstance cycle)
        {
            for (int channel = 0; channel < InstrumentCapabilities.FlowSystemCapabilities.NumberOfChannels; channel++)
            {
                yield return CreateVariableTableRowViewModel(cycle, channel);
            }
        }

        private VariableTableRowViewModel CreateVariableTableRowViewModel(CycleInstance cycle, int channel)
        {
            // Each row gets its own ReagentBottle8K instance.
            return new VariableTableRowViewModel(_method, _step, cycle, channel, _positioningHandler, _dialogService, new ReagentBottle8K(_method, _positioningHandler, IsGxPPublished, _dialogService, InstrumentCapabilities.Needles), IsGxPPublished);
        }

        private void OnParameterChanged(IEnumerable<ParameterKey> key, IParameterModel model)
        {
            RevalidateSpecificCells(key);
        }

        /// <summary>
        /// Keys without a registered cell, such as cells not yet created, are ignored.
        /// </summary>
        private void RevalidateSpecificCells(IEnumerable<ParameterKey> cellKeys)
        {
            foreach (ParameterKey key in cellKeys)
            {
                if (KeyToCellMap.TryGetValue(key, out IEnterVariablesCellViewModel cell))
                {
                    cell.Revalidate();
                }
            }
        }

        /// <summary>
        /// Adds rows for new cycles without a rebuild, so existing cell registrations survive. It
        /// assumes the trailing null-cycle block is at the end of Rows.
        /// </summary>
        private void CycleAdded(IEnumerable<int> cycleIds)
        {
            List<CycleInstance> cycles = _step.GetTemplateCycles(cycleIds).ToList();
            VariableTableRowViewModel rowViewModel = null;
            foreach (CycleInstance cycle in cycles)
            {
                for (int channel = 0; channel < InstrumentCapabilities.FlowSystemCapabilities.NumberOfChannels; channel++)
                {
                    rowViewModel = CreateVariableTableRowViewModel(cycle, channel);
                    // Inserting at Count minus channels keeps new rows above the trailing block
                    // and in channel order. Example with 2 channels and 6 rows: ch0 goes to index
                    // 4, then ch1 to index 5 (Count is 7), and the trailing rows end at 6 and 7.
                    Rows.Insert(Rows.Count - InstrumentCapabilities.FlowSystemCapabilities.NumberOfChannels, rowViewModel);
                }
            }
            // New-cycle cells, keyed with a negative cycle, are refreshed because the set of
            // cycles changed.
            foreach (IEnterVariablesCellViewModel cell in GetNewCycleCells())
            {
                cell.Refresh();
            }
            // Ends as the last row created, or null when no cycles were found.
            RowToShow = rowViewModel;
            _enterVariablesViewModelCallBack?.CycleSelectionChanged();
        }

        private IEnumerable<IEnterVariablesCellViewModel> GetNewCycleCells()
        {
            return KeyToCellMap.Where(kv => kv.Key.Cycle < 0).Select(kv => kv.Value);
        }

        /// <summary>
        /// Positioning is disabled while the hotel view and every registered cell are updated. The
        /// finally re-enables it even if a revalidation throws.
        /// </summary>
        private void OnPositioningChanged(object sender, EventArgs args)
        {
            _positioningHandler.DisablePositioning();
            _positionCellSelectViewModel.PositionsUpdated();

            try
            {
                // One-way: a failed positioning switches the extra columns on, and nothing here
                // switches them off. Only the setting changes; the column list is rebuilt only
                // through ColumnsUpdated.
                if (!_settings.ShowMoreColumns && !_positioningHandler.LastPositioningSuccessful)
                {
                    _settings.ShowMoreColumns = true;
                }

                foreach (KeyValuePair<ParameterKey, IEnterVariablesCellViewModel> kv in KeyToCellMap)
                {
                    kv.Value.Revalidate();
                }
            }
            finally
            {
                _positioningHandler.EnablePositioning();
            }
        }

        /// <summary>
        /// Same disable/enable guard as OnPositioningChanged, but only cells whose key is on the
        /// changed channel are told the new use state and revalidated.
        /// </summary>
        private void OnChannelUseChanged(object sender, ChannelUsedEventArgs args)
        {
            _positioningHandler.DisablePositioning();
            try
            {
                if (!_settings.ShowMoreColumns && !_positioningHandler.LastPositioningSuccessful)
                {
                    _settings.ShowMoreColumns = true;
                }
                int changedChannel = args.Channel;
                bool isChannelUsed = args.IsUsed;
                foreach (KeyValuePair<ParameterKey, IEnterVariablesCellViewModel> cv in KeyToCellMap.Where(cell => cell.Key.Channel == changedChannel))
                {
                    cv.Value.ChannelUsedChanged(isChannelUsed);
                    cv.Value.Revalidate();
                }
            }
            finally
            {
                _positioningHandler.EnablePositioning();
            }
        }

        /// <summary>
        /// Rebuilding columns invalidates every cell, so the mappings are cleared before the new
        /// collection is published.
        /// </summary>
        public void ColumnsUpdated()
        {
            ClearAllCellMappings();
            Columns = new ObservableCollection<IEnterVariablesColumn>(CreateColumns());
            RaisePropertyChanged(() => Columns);
        }

        private void SelectionUpdated(IEnumerable<CycleIdentifier> selection)
        {
            // A selection made elsewhere clears the grid's cell selection. One that came from this
            // table's SelectedRows keeps it.
            if (!_selectedFromTable)
            {
                ClearCellSelection = null;
            }
            _selectedFromTable = false;

            foreach (VariableTableRowViewModel rowViewModel in Rows)
            {
                // Rows without a cycle are looked up with Int32.MinValue as the cycle id.
                rowViewModel.IsSelectedOnTray = _selectionHandler.IsSelected(new CycleIdentifier(_step.TransientUniqueId, rowViewModel.CycleInstance?.InstanceId ?? Int32.MinValue));
            }
        }

        /// <summary>
        /// Always starts with the cycle number column. Without a step, that is the only column.
        /// Otherwise one GenericColumn is added per shown descriptor, grouped by the command that
        /// owns it.
        /// </summary>
        private List<IEnterVariablesColumn> CreateColumns()
        {
            List<IEnterVariablesColumn> columns = new List<IEnterVariablesColumn>() { _cycleNumberColumn };

            if (_step == null)
            {
                return columns;
            }

            // GroupBy keeps groups in the order their first descriptor appears. The query is lazy
            // and is re-run each time it is enumerated below.
            IEnumerable<List<ParameterDescriptor>> listOfDescriptorGroups = GetShownParameterDescriptors().GroupBy(desc => desc.Identifier.GroupingCommand).Select(g => g.ToList());

            // FirstOrDefault means only the first group decides: it is true when that group has a
            // descriptor outside the custom-variable, concentration, molecular-weight-base,
            // dissociation-time, dilution and molecular-weight set. It is false when there are no
            // groups.
            bool anyMandatory = listOfDescriptorGroups.Select(c => c.Any(cc => !(cc.Identifier.ParameterId.Id.StartsWith(ParameterIds.CustomVariable, StringComparison.Ordinal) || cc.Identifier.ParameterId.Id.StartsWith(ParameterIds.Concentration, StringComparison.Ordinal) || cc.Identifier.ParameterId.Id.StartsWith(ParameterIds.Concentration.Id.Trim(), StringComparison.Ordinal) || cc.Identifier.ParameterId.Id.StartsWith(ParameterIds.MolecularWeightBase, StringComparison.Ordinal) || (new[] { ParameterIds.DissociationTime, ParameterIds.Dilution, ParameterIds.MolecularWeight }).Contains(cc.Identifier.ParameterId)))).FirstOrDefault();
            if (!listOfDescriptorGroups.SelectMany(x => x).Any())
            {
                columns.Add(_noVariablesColumn);
            }

            // Within each group, first and last mark the group's edges. isFirstColumn is true only
            // for the first descriptor of the first group.
            IEnumerable<GenericColumn> columnViewModels = listOfDescriptorGroups.Select((lst, index) => { var genericColumns = new List<GenericColumn>(); for (int i = 0; i < lst.Count; i++) { genericColumns.Add(CreateGenericColumn(lst[i], i == 0, i == lst.Count - 1, i == 0 && index == 0, anyMandatory)); } return genericColumns; }).SelectMany(s => s);
            columns.AddRange(columnViewModels);
            return columns;
        }

        /// <summary>
        /// Shows used, variable descriptors. With ShowMoreColumns it also shows used solution-type
        /// descriptors even if they are not variable. Inject-position descriptors appear only when
        /// ShowMoreColumns is on and the step has no recurrence.
        /// </summary>
        private IEnumerable<ParameterDescriptor> GetShownParameterDescriptors()
        {
            bool showPositioningColumn = _settings.ShowMoreColumns && _step.RecurrenceType == RecurrenceType.None;
            return ParameterModel.GetParameterDescriptorsForStep(_step.TransientUniqueId).Where(descriptor => (descriptor.IsCurrentlyVariable && descriptor.IsCurrentlyUsed) || (_settings.ShowMoreColumns && descriptor.IsCurrentlyUsed && (descriptor.IsParameterOfType<SolutionAndControl>() || descriptor.Identifier.ParameterId == ParameterIds.Solution || descriptor.Identifier.ParameterId == ParameterIds.WashSolutionIae || descriptor.Identifier.ParameterId == ParameterIds.ElutionSolution || descriptor.Identifier.ParameterId == ParameterIds.DepositionSolution)))
                .Where(descriptor => showPositioningColumn || !descriptor.IsParameterOfType<InjectPosition>());
        }

        private GenericColumn CreateGenericColumn(ParameterDescriptor descriptor, bool first, bool last, bool isFirstColumn, bool anyMandatory)
        {
            AssayStep step;
            // The TryGet result is not checked; step is dereferenced next. First throws if no
            // command in the template has the grouping id.
            _method.AssaySteps.TryGetStepWithId(descriptor.Identifier.AssayStep, out step);
            BaseCommand command = step.CycleTemplate.FetchCommandsAndChildCommands().First(c => c.UniqueId == descriptor.Identifier.GroupingCommand);
            string name = GetName(descriptor, command);
            string parameterId = descriptor.Identifier.ParameterId.Id;
            // Same exclusion set as anyMandatory in CreateColumns, evaluated for this descriptor
            // alone.
            bool mandatory = !(parameterId.StartsWith(ParameterIds.CustomVariable, StringComparison.Ordinal) || parameterId.StartsWith(ParameterIds.Concentration.Id.Trim(), StringComparison.Ordinal) || parameterId.StartsWith(ParameterIds.MolecularWeightBase, StringComparison.Ordinal) || ((new[] { ParameterIds.DissociationTime, ParameterIds.Dilution, ParameterIds.MolecularWeight }).Contains(descriptor.Identifier.ParameterId)));
            string prefix = descriptor.IsParameterOfType<SolutionAndControl>() ? "Control" : "";
            // Only the first column of a group carries the command header, formatted as "Name -
            // Comment".
            ColumnMetadata columnMetadata = new ColumnMetadata(name, prefix, first ? command.Name + " - " + command.Comment : "", last, false);
            // && binds tighter than ||, so this is (isFirstColumn && !anyMandatory) || mandatory.
            // Example: a non-mandatory first column when anyMandatory is false gives true.
            bool groupingCondition = isFirstColumn && !anyMandatory || mandatory;
            return new GenericColumn(columnMetadata, CreateCellFactory(descriptor), ParameterModel, this, AssayStepController, this, groupingCondition);
        }

        /// <summary>
        /// Concentration names get the method's unit for the command type in parentheses. Custom
        /// variables show their parsed variable name. Any other name has '@' trimmed from both
        /// ends.
        /// </summary>
        private string GetName(ParameterDescriptor descriptor, BaseCommand cmd)
        {
            string parameterName = descriptor.Identifier.ParameterId.DisplayName;
            if (parameterName.StartsWith(ParameterIds.Concentration, StringComparison.Ordinal))
            {
                return $"{parameterName} ({ConcentrationFormatter.TypeToString(_method.GetConcentrationUnitForCommand(cmd.CommandType))})";
            }

            if (parameterName.StartsWith(ParameterIds.CustomVariable, StringComparison.Ordinal))
            {
                CustomVariableIdentifier identifier = new CustomVariableIdentifier(parameterName);
                return identifier.VariableName;
            }

            return parameterName.Trim('@');
        }

        private ICellFactory CreateCellFactory(ParameterDescriptor descriptor)
        {
            ICellFactory factory = CreateFactory(descriptor);

            // Per-cycle descriptors wrap the type-specific factory in PerCycleCellFactory.
            return descriptor.Level == ParameterLevel.PerCycle ? new PerCycleCellFactory(factory) : factory;
        }

        /// <summary>
        /// Checked in order: string, SolutionAndControl before Solution, then inject position. Any
        /// other type throws ArgumentException.
        /// </summary>
        private ICellFactory CreateFactory(ParameterDescriptor descriptor)
        {
            if (descriptor.IsParameterOfType<string>())
            {
                return CreateStringCellFactory(descriptor);
            }

            if (descriptor.IsParameterOfType<SolutionAndControl>())
            {
                return new SolutionWithControlCellFactory(descriptor, ErrorProcessor, _controlsHandler);
            }

            if (descriptor.IsParameterOfType<Solution>())
            {
                return new SolutionCellFactory(descriptor, ErrorProcessor);
            }

            if (descriptor.IsParameterOfType<InjectPosition>())
            {
                // The reagent flag is true when any bottle is named "Reagent".
                return new PositionCellFactory(descriptor, _method.PositioningSettings, Repositioner, _positionCellSelectViewModel, InstrumentCapabilities.Bottles.Any(bottle => bottle.Name == "Reagent"), _dialogService);
            }

            throw new ArgumentException("Failed to create a factory for descriptor, missing implementation");
        }

        /// <summary>
        /// All three floating-point hints share the double factory. An unlisted hint throws
        /// ArgumentException.
        /// </summary>
        private ICellFactory CreateStringCellFactory(ParameterDescriptor descriptor)
        {
            switch (descriptor.Hint)
            {
                case ParameterTypeHint.None: return new StringCellFactory(descriptor, ErrorProcessor);
                case ParameterTypeHint.FloatingPoint:
                case ParameterTypeHint.FloatingPointScientific:
                case ParameterTypeHint.FloatingPointScientificNegative: return new DoubleCellFactory(descriptor, ErrorProcessor);
                case ParameterTypeHint.Integer: return new IntegerCellFactory(descriptor, ErrorProcessor);
                default: throw new ArgumentException("Missing hint");
            }
        }

        /// <summary>
        /// Runs once thanks to _disposed, and always calls the base. It unsubscribes the events
        /// attached in the constructor and drops the step, method and handler references.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _step = null;
                    if (_method != null)
                    {
                        _method.ChannelUseChanged -= OnChannelUseChanged;
                        _method = null;
                    }
                    if (_selectionHandler != null)
                    {
                        _selectionHandler.SelectionChanged -= SelectionUpdated;
                        _selectionHandler = null;
                    }

                    if (_positioningHandler != null)
                    {
                        _positioningHandler.PositioningUpdated -= OnPositioningChanged;
                        _positioningHandler = null;
                    }
                    if (_cycleNumberColumn != null)
                    {
                        _cycleNumberColumn.Dispose();
                        _cycleNumberColumn = null;
                    }

                    ParameterModel.ParametersChanged -= OnParameterChanged;
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fills the registry that the event handlers and GetNewCycleCells read.
        /// </summary>
        public void Register(ParameterKey key, IEnterVariablesCellViewModel cell)
        {
            KeyToCellMap.Add(key, cell);
        }

        /// <summary>
        /// Brackets a paste. PrePasteAction disables positioning and appends cycles so pasted rows
        /// have targets, and PostPasteAction re-enables positioning and runs it once. Grid row
        /// indexes count channels × cycles real rows first, then the template rows.
        /// </summary>
        private class DisablePositioningDuringPaste : IPasteWrapper
        {
            private readonly IPositioningHandler _positioningHandler;
            private readonly IAssayStepModel _assayStepModel;
            private readonly EnterVariablesTableViewModel _viewModel;
            private readonly int _channels;

            public DisablePositioningDuringPaste(IPositioningHandler positioningHandler, IAssayStepModel assayStepModel, EnterVariablesTableViewModel viewModel, int channels)
            {
                _positioningHandler = positioningHandler ?? throw new ArgumentNullException(nameof(positioningHandler));
                _assayStepModel = assayStepModel ?? throw new ArgumentNullException(nameof(assayStepModel));
                _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

                _channels = channels;
            }

            public void PrePasteAction(PasteData pasteData, System.Windows.Int32Rect targetArea)
            {
                _positioningHandler.DisablePositioning();
                // True when the bottom target row is at or past the last real row. Example with 2
                // channels and 3 cycles: rows 0 to 5 are real, so Y=4 with Height 3 reaches row 6,
                // and the result is true.
                bool lastLineIsTemplate = targetArea.Y + targetArea.Height - 1 >= _channels * _assayStepModel.NumberOfCycles;
                // An empty paste, or a multi-row target that does not reach the template rows,
                // adds nothing. Positioning still stays disabled until PostPasteAction.
                if (pasteData.Height == 0 || pasteData.Width == 0 || (targetArea.Height > 1 && !lastLineIsTemplate))
                {
                    return;
                }

                // Ceiling of (Y + paste height) / channels, minus the current cycles. Example with
                // 2 channels, 3 cycles, Y=4 and paste height 5: (5+4+1)/2 = 5, so 2 new cycles.
                int amountOfNewCycles = (pasteData.Height + targetArea.Y + _channels - 1) / _channels - _assayStepModel.NumberOfCycles;

                // A multi-row target that touches the template rows adds exactly one cycle,
                // whatever the paste height.
                if (lastLineIsTemplate && targetArea.Height > 1)
                {
                    amountOfNewCycles = 1;
                }

                if (amountOfNewCycles > 0)
                {
                    _assayStepModel.AddCycles(amountOfNewCycles, _assayStepModel.NumberOfCycles);
                    // A full rebuild gives the grid rows for the new cycles before the data is
                    // written.
                    _viewModel.CyclesUpdated();
                }
            }

            /// <summary>
            /// True for a single-column target whose bottom row lies in the template rows.
            /// </summary>
            public bool IsInputInTemplateRowCell(System.Windows.Int32Rect targetArea)
            {
                return targetArea.Width == 1 && !(targetArea.Y + targetArea.Height - 1 < _channels * _assayStepModel.NumberOfCycles);
            }

            public void AddNewRowAction(System.Windows.Int32Rect targetArea)
            {
                // Appends one cycle and inserts its rows through CycleAddedToTable without a full
                // rebuild.
                IEnumerable<int> addedCycles = _assayStepModel.AddCycles(1, _assayStepModel.NumberOfCycles);
                _viewModel.CycleAddedToTable(addedCycles);
            }

            public void PostPasteAction()
            {
                _positioningHandler.EnablePositioning();
                _positioningHandler.RunPositioning();
            }
        }
    }
}
