/*
 * Runs the column and row selection stage of importing external tabular data into an assay step,
 * on top of an ExternalDataImportModel. One SelectionColumnViewModel is built per model column,
 * with an extra column at index 0, and one SelectionRow per non-header data row; the grid asks
 * CreateCell for each cell's view model. The model, columns and rows call back through the update
 * interfaces, and those callbacks rebuild the rows and refresh the plate selection. Guard flags
 * stop mapping and row-inclusion callbacks from cascading while this class is itself rewriting
 * column mappings or row inclusion. UpdateModelCommand runs three validations in a fixed order and
 * applies plate changes only after all of them pass.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
    public class ColumnSelectionViewModel : PropertyChangedNotifier,
                                            IExternalDataUpdated, ISelectionColumnViewModelUpdated, ISelectionRowUpdated
    {
        private readonly ExternalDataImportViewModel _parent;
        private readonly ExternalDataImportModel _model;
        private readonly IDialogService _dialogService;
        private readonly IList<ConcentrationUnitSetting> _concentrationUnitSettings;
        private bool _ignoreValidation;
        private BaseCommand _defaultSelectedCommand;
        private bool _showPlateSelection;
        private string _selectedDecimalCharacter;
        private bool _plateSelectionIsExpanded;
        private readonly ICommand _cancelCommand;
        private string _validationMessage;
        /// <summary>
        /// While true, ColumnMappingChanged returns at once, so mapping refreshes started here do
        /// not each trigger a plate rebuild.
        /// </summary>
        private bool _refreshingColumnMappings;
        /// <summary>
        /// Holds the include setting last applied by RowIsIncludedUpdated, so the next call can
        /// tell a switch from excluding to including.
        /// </summary>
        private bool _isIncludingNewRows;
        private ObservableCollection<Object> _selectedRows;
        /// <summary>
        /// Re-entrancy guard: any nested RowIsIncludedUpdated call made while the selected rows are
        /// being changed returns without doing anything.
        /// </summary>
        private bool _includedStatusBeingUpdated;

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        /// <summary>
        /// Each read builds a new command. The checks run in order, and the first one that fails
        /// shows its warning and stops the run, so plate changes are applied only when every check
        /// passes.
        /// </summary>
        public ICommand UpdateModelCommand
        {
            get
            {
                return new DelegateCommand(() =>
                    {
                        var validationResult = ImportValidator.ValidateValuesAndColumnsBeforeImport(
                            HasSingleCommand, Columns, CellDataMapping, _model);

                        if (validationResult.HasValidationError)
                        {
                            _dialogService.ShowMessageBoxWarning(validationResult.ValidationMessage);
                            return;
                        }

                        var plateSelectionValidationResult = PlateSelectionViewModel.ValidatePlateSelection();

                        if (plateSelectionValidationResult.HasValidationError)
                        {
                            _dialogService.ShowMessageBoxWarning(plateSelectionValidationResult.ValidationMessage);
                            return;
                        }

                        // Plate positions are checked against the mappings built from the current
                        // plate selection, so this check needs that selection to have passed its
                        // own validation first.
                        var validationResult2 = _model.ValidatePlatePositions(PlateSelectionViewModel.CreatePlateMappings());

                        if (validationResult2.HasValidationError)
                        {
                            _dialogService.ShowMessageBoxWarning(validationResult2.ValidationMessage);
                            return;
                        }

                        PlateSelectionViewModel.ApplyChanges(_dialogService);
                    });
            }
        }

        public string PlateSelectionsTitle
        {
            get
            {
                // The title is "Plate/rack selections" only when exactly one channel is used; any
                // other count, zero included, gives "Plate selection".
                return _model.NumberOfUsedChannels != 1 ? "Plate selection" : "Plate/rack selections";
            }
        }

        public string TooLongStringMessage
        {
            get { return _validationMessage; }
            private set
            {
                if (_validationMessage == value)
                {
                    return;
                }

                _validationMessage = value;
            }
        }

        public List<string> AvailableDecimalCharacters { get; private set; }
        
        public string SelectedDecimalCharacter
        {
            get
            {
                return _selectedDecimalCharacter;
            }

            set
            {
                if (_selectedDecimalCharacter == value)
                {
                    return;
                }

                _selectedDecimalCharacter = value;

                ExternalDataImportDecimalCharacter selectedChar;
                // The value is matched case-insensitively against the enum names. Text that
                // matches no name is still kept here, but the model's decimal character stays as
                // it was.
                if (Enum.TryParse(value, true, out selectedChar))
                {
                    _model.SelectedDecimalCharacter = selectedChar;
                }
            }
        }

        public PlateTypeSelectionViewModel PlateSelectionViewModel { get; private set; }

        public bool PlateSelectionIsExpanded
        {
            get
            {
                return _plateSelectionIsExpanded;
            }

            set
            {
                if (_plateSelectionIsExpanded == value)
                {
                    return;
                }

                _plateSelectionIsExpanded = value;
                RaisePropertyChanged(() => PlateSelectionIsExpanded);
            }
        }

        public bool ShowPlateSelection
        {
            get
            {
                return _showPlateSelection;
            }

            private set
            {
                if (_showPlateSelection == value)
                {
                    return;
                }

                _showPlateSelection = value;
                RaisePropertyChanged(() => ShowPlateSelection);
            }
        }

        public string SingleCommandName { get; private set; }

        public bool HasSingleCommand { get; private set; }

        public string StepName
        {
            get { return _model.AssayStepName; }
        }

        public bool ImportedDataContainHeaders
        {
            get
            {
                return _model.HasColumnHeaders;
            }

            set
            {
                if (_model.HasColumnHeaders == value)
                {
                    return;
                }

                // The try/finally resets _ignoreValidation even if the model's setter throws.
                try
                {
                    _ignoreValidation = true;
                    _model.HasColumnHeaders = value;
                    RaisePropertyChanged(() => ImportedDataContainHeaders);
                }
                finally
                {
                    _ignoreValidation = false;
                }
            }
        }

        public bool RemoveExistingCycles
        {
            get
            {
                return _model.RemoveExistingCycles;
            }

            set
            {
                if (_model.RemoveExistingCycles == value)
                {
                    return;
                }

                _model.RemoveExistingCycles = value;
                RaisePropertyChanged(() => RemoveExistingCycles);
            }
        }

        public ObservableCollection<BaseCommand> AvailableCommands { get; private set; }

        public BaseCommand DefaultSelectedCommand
        {
            get
            {
                return _defaultSelectedCommand;
            }

            set
            {
                if (ReferenceEquals(_defaultSelectedCommand, value))
                {
                    return;
                }

                _defaultSelectedCommand = value;
                // The command is pushed to every column that is not an include column. During
                // construction Columns is still null, so nothing is pushed, and the columns built
                // later receive the default through their constructor instead.
                UpdateCommandsInColumns(value);
            }
        }

        public ObservableCollection<SelectionRow> Rows { get; private set; }

        public ObservableCollection<SelectionColumnViewModel> Columns { get; private set; }

        public DynamicDataGridMappedValueHandler CellDataMapping { get; }

        public ObservableCollection<Object> SelectedRows
        {
            get { return _selectedRows; }
            set
            {
                // Compares the collections item by item, so a new collection with the same rows in
                // the same order is ignored; value must not be null.
                if (_selectedRows.SequenceEqual(value))
                {
                    return;
                }

                _selectedRows = value;
                RaisePropertyChanged(() => SelectedRows);
            }
        }

        /// <summary>
        /// Used to choose the default command: a command qualifies if any one of these variable or
        /// option flags is set.
        /// </summary>
        private bool HasAnyVariables(BaseCommand command)
        {
            return command.IsConcentrationVariable ||
                   command.IsContactTimeVariable ||
                   command.IsDilutionVariable ||
                   command.IsDissociationTimeVariable ||
                   command.IsFlankingContactTimeVariable ||
                   command.IsFlowRateVariable ||
                   command.IsHighViscosity ||
                   command.IsMix ||
                   command.IsMixFractionVariable ||
                   command.IsMixSolutionVariable ||
                   command.IsMolecularWeightVariable ||
                   command.IsSolutionFlankingVariable ||
                   command.IsSolutionVariable ||
                   command.IsWaitTimeVariable;
        }

        public ColumnSelectionViewModel(ExternalDataImportViewModel parent, ExternalDataImportModel model, IDialogService dialogService, 
                                        IList<ConcentrationUnitSetting> concentrationUnitSettings)
        {
            _ignoreValidation = false;
            _parent = parent;
            // The model is registered for callbacks before any property is set, so changes made
            // during construction can already report back.
            _model = model ?? throw new ArgumentNullException("model");
            _model.SetUpdateCallback(this);
            _dialogService = dialogService;
            _concentrationUnitSettings = concentrationUnitSettings;

            // Initialised before anything else so the SelectedRows setter always has a collection
            // to compare against.
            _selectedRows = new ObservableCollection<Object>();

            // Ensure has column headers property is set to true before creating table data.
            ImportedDataContainHeaders = true;
            AvailableCommands = new ObservableCollection<BaseCommand>(_model.Commands);
            HasSingleCommand = _model.Commands.Count == 1;
            // Picks the first command with any variable flag and falls back to the first command
            // otherwise. First() throws InvalidOperationException if the model has no commands.
            DefaultSelectedCommand = _model.Commands.FirstOrDefault(HasAnyVariables) ?? _model.Commands.First();

            if (HasSingleCommand)
            {
                SingleCommandName = _model.Commands.First().Name;
            }

            // Runs while CellDataMapping is still null, so CreateRows skips clearing cached cells
            // on this first build.
            CreateTableData();
            // The handler uses CreateCell as its factory whenever the grid needs a cell for a
            // column and row pair.
            CellDataMapping = new DynamicDataGridMappedValueHandler(CreateCell);
            PlateSelectionViewModel = new PlateTypeSelectionViewModel(parent, model);
            ShowPlateSelection = false;
            PlateSelectionIsExpanded = true;

            AvailableDecimalCharacters = new List<string>(Enum.GetNames(typeof(ExternalDataImportDecimalCharacter)).ToList());
            // Set through the property so the model receives the parsed enum value as well.
            SelectedDecimalCharacter = GetDecimalCharacterForCurrentCulture();

            _cancelCommand = new DelegateCommand(() => _parent.Cancel());
        }

        /// <summary>
        /// Returns "Comma" only when the current culture's decimal separator is exactly ","; any
        /// other separator gives "Dot". For example, de-DE gives Comma and en-US gives Dot.
        /// </summary>
        protected static string GetDecimalCharacterForCurrentCulture()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," ? ExternalDataImportDecimalCharacter.Comma.ToString() : ExternalDataImportDecimalCharacter.Dot.ToString();
        }

        public ExternalDataImportModel Model
        {
            get
            {
                return _model;
            }
        }

        private void CreateTableData()
        {
            Columns =
                new ObservableCollection<SelectionColumnViewModel>(
                    _model.Columns().Select(
                        col =>
                        new SelectionColumnViewModel(
                            col, _model, DefaultSelectedCommand, this, Model.IsWithinStep, _concentrationUnitSettings)));

            // A column with no source column is inserted at index 0, so the data columns follow it
            // in the model's order. This is why CreateCell works out data indexes by skipping
            // include columns rather than using the position in Columns.
            Columns.Insert(0, new SelectionColumnViewModel(null, _model, DefaultSelectedCommand, null, true, Model.IsWithinStep, _concentrationUnitSettings));

            CreateRows();
        }       

        /// <summary>
        /// Refreshes the mappings of the data columns with _refreshingColumnMappings set, so the
        /// resulting notifications are ignored, and then rebuilds the rows. The finally block
        /// clears the flag even if a step throws.
        /// </summary>
        private void UpdateTableData()
        {
            try
            {
                _refreshingColumnMappings = true;
            
                foreach (var column in Columns.Where(col => col.IsIncludeColumn == false))
                {
                    column.UpdateColumnMappings();
                }

                CreateRows();
            }
            finally
            {
                _refreshingColumnMappings = false;
            }
        }

        /// <summary>
        /// Clears the handler's cells before replacing Rows, so no cell view model built for an old
        /// row outlives it. Header rows never become selection rows.
        /// </summary>
        private void CreateRows()
        {
            if (CellDataMapping != null)
            {
                CellDataMapping.RemoveAll();
            }
            Rows = new ObservableCollection<SelectionRow>(_model.DataRows()
                                                                .Where(r => r.IsHeaderRow == false)
                                                                .Select(r => new SelectionRow(r, this)));
        }

        private ImportDataGridCellViewModel CreateCell(object col, object row)
        {
            var column = (SelectionColumnViewModel)col;
            var selectionRow = (SelectionRow)row;
            // The index is taken among data columns only. For Columns = [include, A, B], column B
            // has index 1 and reads Content(1). For an include column IndexOf gives -1, which is
            // not used because of the checks below.
            int columnIndex = Columns.Where(c => false == c.IsIncludeColumn).ToList().IndexOf(column);

            var content = column.IsIncludeColumn ? String.Empty : selectionRow.Content(columnIndex);
            var callback = column.IsIncludeColumn ? null : selectionRow.CellModelCallback(columnIndex);
            return new ImportDataGridCellViewModel(content, callback, column, selectionRow, column.IsIncludeColumn, selectionRow.RowIsIncluded);
        }

        public void CellValueUpdated()
        {
            // The full refresh also raises change notifications for every property, because Rows
            // is replaced without notifying.
            UpdateTableData();
            RaiseAllPropertiesChanged();
        }

        public void ColumnAndRowUpdated()
        {
            UpdateTableData();
            RaiseAllPropertiesChanged();
        }

        private void UpdateCommandsInColumns(BaseCommand defaultSelectedCommand)
        {
            if (Columns == null)
            {
                return;
            }

            foreach (var column in Columns.Where(col => col.IsIncludeColumn == false))
            {
                column.SelectedCommand = defaultSelectedCommand;
            }
        }

        /// <summary>
        /// Returns early before the columns exist and during internal refreshes. A change to
        /// "ignored" is skipped when the old mapping was null or already ignored. Leaving a real
        /// mapping, for example going from PlateId to Ignored, still proceeds, because the plates
        /// may depend on the mapping that was lost.
        /// </summary>
        public void ColumnMappingChanged(ColumnMappingViewModel newMapping, ColumnMappingViewModel oldMapping)
        {
            if (newMapping == null)
            {
                throw new ArgumentNullException("newMapping");
            }

            if (Columns == null)
            {
                return;
            }

            if (_refreshingColumnMappings)
            {
                return;
            }

            if (newMapping.IsIgnored)
            {
                var oldMappingWasIgnored = oldMapping?.IsIgnored ?? true;

                if (oldMappingWasIgnored)
                {
                    return;
                }
            }

            // A change counts as affecting plate id or position if either the old or the new
            // mapping has that role.
            var plateIdMappingChanged = newMapping.IsPlateId || (oldMapping != null && oldMapping.IsPlateId);
            var positionMappingChanged = newMapping.IsPosition || (oldMapping != null && oldMapping.IsPosition);

            PlateSelectionViewModel.CheckIfAutoPopulateTraysNeedsToBeChanged(plateIdMappingChanged);
            // Plate selection becomes visible on the first relevant mapping change, and nothing in
            // this class hides it again.
            ShowPlateSelection = true;

            RefreshPlates(plateIdMappingChanged, positionMappingChanged);
            PlateSelectionViewModel.ValidatePlateSelection();
        }

        private void RefreshPlates(bool plateIdMappingChanged, bool positionMappingChanged)
        {
            if (Columns == null)
            {
                return;
            }

            // If no data column is mapped to plate id, default plates are created whatever the
            // flags say. Otherwise plates are rebuilt only when a plate id or position mapping
            // changed.
            if (!Columns.Where(col => col.IsIncludeColumn == false).Any(c => c.SelectedColumnMapping.IsPlateId))
            {
                PlateSelectionViewModel.CreateDefaultPlates();
            }
            else if (plateIdMappingChanged || positionMappingChanged)
            {
                PlateSelectionViewModel.CreatePlates();
            }

            if (plateIdMappingChanged || positionMappingChanged)
            {
                PlateSelectionViewModel.UpdateAvailablePlateTypes();
            }
        }

        /// <summary>
        /// Applies the new setting to every selected row, not only the row that raised the change.
        /// It then refreshes mappings and forces a full plate refresh with both flags set.
        /// </summary>
        public void RowIsIncludedUpdated(bool newIncludeSetting)
        {
            if (_includedStatusBeingUpdated)
            {
                return;
            }

            try
            {
                _includedStatusBeingUpdated = true;
                // Both guard flags are set so the mapping updates below do not trigger
                // ColumnMappingChanged plate refreshes one column at a time.
                _refreshingColumnMappings = true;
                _ignoreValidation = true;

                foreach (SelectionRow row in SelectedRows)
                {
                    row.RowIsIncluded = newIncludeSetting;
                }

                foreach (var column in Columns.Where(col => col.IsIncludeColumn == false))
                {
                    column.UpdateColumnMappings();
                }

                RefreshPlates(true, true);
                // True only when this call includes rows and the previous call did not. For
                // example, exclude then include gives true, while include then include gives
                // false.
                PlateSelectionViewModel.CheckIfAutoPopulateTraysNeedsToBeChanged(!_isIncludingNewRows & newIncludeSetting);
                _isIncludingNewRows = newIncludeSetting;
            }
            finally
            {
                _refreshingColumnMappings = false;
                _ignoreValidation = false;
                _includedStatusBeingUpdated = false;
            }

            // Runs after the guards are cleared and outside the try block, so it is skipped if any
            // step inside the try throws.
            _model.UpdateHeaders();
        }
    }
}
