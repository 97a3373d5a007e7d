/*
 * Drives the epitope binning import view, where antibody solutions are entered in two tables of 96
 * rows each, one for the first command and one for the second command of the assay step. Choosing
 * a command rebuilds that table's columns from the variables the command marks as variable. The
 * two selection setters keep the first command earlier in the step than the second. Grid cells
 * come from two mapping handlers and are discarded whenever the columns change. Transfer turns
 * filled rows into antibody descriptors, checks GxP plate locks, generates cycles, may unlock
 * plate positions, fits the selected plate types to every tray and closes the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.EpitopeBinning;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup
{
    /// <summary>
    /// Each AntibodyRow in both tables is created with a reference to this instance;
    /// SolutionValueUpdated and UpdatedSettingValue are the public entry points through which grid
    /// edits refresh row markers and the transfer button.
    /// </summary>
    public class EpitopeBinningSetupViewModel : PropertyChangedNotifier, ICallbackEpitopeBinningSetupViewModel
    {
        /// <summary>
        /// These names are the keys for AntibodyRow.GetValue as well as column headers;
        /// ColumnNameImmobilizedValues is also the display name of the placeholder first command,
        /// and every Name comparison against it detects the immobilized-on-chip choice.
        /// </summary>
        public const string ColumnNameImmobilizedValues    = "Immobilized on chip";
        public const string ColumnNameRowNumber            = "No";
        public const string ColumnNameSolution             = "Solution";
        public const string ColumnNameConcentration        = "Concentration";
        public const string ColumnNameMolecularWeight      = "Molecular weight";
        public const string ColumnNameDilution             = "Dilution";

        private readonly Method                               _method;
        private readonly AssayStep                            _assayStep;
        private readonly IAssayStepModel                      _assayStepModel;
        private readonly IExternalDataImportNavigation        _navigation;
        private readonly IDialogService                       _dialogService;

        /// <summary>
        /// When set, TransferToMethod first refuses any plate type change that would affect
        /// positions used by a locked assay step.
        /// </summary>
        private readonly bool _isGxpPublishedMode;

        private CommandViewModel                             _selectedFirstCommand;
        private CommandViewModel                             _selectedSecondCommand;
        /// <summary>
        /// One generator serves both for the initial command guess in the constructor and for the
        /// final cycle generation in TransferToMethod.
        /// </summary>
        private EpitopeAssayCycleGenerator                   _cycleGenerator;
        private bool                                         _removeExistingCycles;
        private RackDefinition                               _selectedRackDefinitionLeft;
        private RackDefinition                               _selectedRackDefinitionRight;

        /// <summary>
        /// Number of antibody rows offered in each table.
        /// </summary>
        private const int NumberOfAntibodyRows = 96;

        public EpitopeBinningSetupViewModel(Method method, AssayStep assayStep, IAssayStepModel assayStepModel, IExternalDataImportNavigation navigation,
                                            IDialogService dialogService, bool isGxpPublishedMode, List<RackDefinition> availableRackDefinitionsLeft,
                                            List<RackDefinition> availableRackDefinitionsRight, IChipProvider chipProvider)
        {
            _method             = method;
            _assayStep          = assayStep;
            _assayStepModel     = assayStepModel;
            _navigation         = navigation;
            _dialogService      = dialogService;
            _isGxpPublishedMode = isGxpPublishedMode;
            ChipProvider        = chipProvider;
            _cycleGenerator     = new EpitopeAssayCycleGenerator(new PreImmobilizedAssayCycleGenerator(), new CaptureAssayCycleGenerator());

            AvailableRackDefinitionsLeft  = availableRackDefinitionsLeft;
            AvailableRackDefinitionsRight = availableRackDefinitionsRight;
            // The current plates of the first tray are preselected when they are offered.
            PositioningTray firstTray = method.Hotel.Trays.FirstOrDefault();
            // The left list is matched against rack slot 0 of the first tray and the right list
            // against slot 1, by file name; with no match the first available definition is used,
            // and an empty list leaves the selection null.
            _selectedRackDefinitionLeft  = AvailableRackDefinitionsLeft.FirstOrDefault(r => r.FileNameWithoutExtension == firstTray?[0].RackDefinition.FileNameWithoutExtension) ?? AvailableRackDefinitionsLeft.FirstOrDefault();
            _selectedRackDefinitionRight = AvailableRackDefinitionsRight.FirstOrDefault(r => r.FileNameWithoutExtension == firstTray?[1].RackDefinition.FileNameWithoutExtension) ?? AvailableRackDefinitionsRight.FirstOrDefault();

            CancelCommand           = new DelegateCommand(CancelWork);
            TransferToMethodCommand = new DelegateCommand(TransferToMethod, PossibleTransferToMethod);

            FirstColumns          = new ObservableCollection<ColumnViewModel>();
            SecondColumns         = new ObservableCollection<ColumnViewModel>();
            FirstAntibodies       = new ObservableCollection<AntibodyRow>();
            SecondAntibodies      = new ObservableCollection<AntibodyRow>();
            // The handlers must exist before UpdateAntibodyRows and the command setters run,
            // because those clear the cached cells through them.
            FirstCellDataMapping  = new DynamicDataGridMappedValueHandler(CreateCellFirst);
            SecondCellDataMapping = new DynamicDataGridMappedValueHandler(CreateCellSecond);
            UpdateAntibodyRows(NumberOfAntibodyRows);

            // FirstCommands starts with the immobilized placeholder and lacks the last solution
            // command; e.g. with solution commands A, B and C the lists are [Immobilized, A, B]
            // and [A, B, C].
            FirstCommands  = BuildCommandViewModels(assayStep, true);
            SecondCommands = BuildCommandViewModels(assayStep, false);

            // The commands the step layout suggests are preselected; without a first antibody
            // command the first antibody is taken as immobilized on the chip.
            InitialEpitopeAssayGuess = _cycleGenerator.GiveBestGuessForCommands(assayStep);
            // The second command is set before the first: while the first is still null, IndexOf
            // returns -1 and the second setter never shifts anything, and the first setter can
            // then push the second later if the guess put them in the wrong order.
            SelectedSecondCommand = SecondCommands.FirstOrDefault(c => c.UniqueId == InitialEpitopeAssayGuess.Second);
            SelectedFirstCommand  = InitialEpitopeAssayGuess.First.HasValue
                                        ? FirstCommands.FirstOrDefault(c => c.UniqueId == InitialEpitopeAssayGuess.First)
                                        : FirstCommands.FirstOrDefault(c => c.Name == ColumnNameImmobilizedValues);
        }

        public List<RackDefinition> AvailableRackDefinitionsLeft { get; }
        public List<RackDefinition> AvailableRackDefinitionsRight { get; }

        public IChipProvider ChipProvider { get; }

        public RackDefinition SelectedRackDefinitionLeft
        {
            get => _selectedRackDefinitionLeft;
            set => SetAndRaise(value, () => SelectedRackDefinitionLeft, ref _selectedRackDefinitionLeft);
        }

        public RackDefinition SelectedRackDefinitionRight
        {
            get => _selectedRackDefinitionRight;
            set => SetAndRaise(value, () => SelectedRackDefinitionRight, ref _selectedRackDefinitionRight);
        }

        public List<CommandViewModel> FirstCommands { get; }
        public List<CommandViewModel> SecondCommands { get; }

        public ObservableCollection<AntibodyRow> FirstAntibodies { get; private set; }
        public ObservableCollection<AntibodyRow> SecondAntibodies { get; private set; }
        /// <summary>
        /// Setting this rebuilds the first table and the cycle generation options, and may move the
        /// second selection.
        /// </summary>
        public CommandViewModel                             SelectedFirstCommand
        {
            get => _selectedFirstCommand;
            set
            {
                // The field is assigned before the second selection is adjusted, so the nested
                // SelectedSecondCommand setter compares against the new first command and does not
                // move it back.
                _selectedFirstCommand = value;

                // If the new first command sits at or after the current second one in the second
                // list, the second moves to the next entry; e.g. second A in [A, B, C] and first B
                // gives index 1 >= 0, so second becomes C. Because FirstCommands omits the last
                // solution command, index + 1 stays in range.
                var secondSelectedCommand = SecondCommands.FirstOrDefault(x => x.UniqueId == value?.UniqueId);
                if (secondSelectedCommand != null && SecondCommands.IndexOf(secondSelectedCommand) >= SecondCommands.IndexOf(SelectedSecondCommand))
                {
                    SelectedSecondCommand = SecondCommands[SecondCommands.IndexOf(secondSelectedCommand) + 1];
                }

                InitiateFirstCommandColumnsAndRows();
                UpdateCycleGenerationType();
                // AllCycleGenerationTypeAllowed is an auto-property without notification, so its
                // change is announced here.
                RaisePropertyChanged(() => AllCycleGenerationTypeAllowed);
                RaisePropertyChanged(() => FirstAntibodies);
                RaisePropertyChanged(() => SelectedFirstCommand);
                RaisePropertyChanged(() => IsFirstColumnsExisting);
                UpdatedSettingValue();
            }
        }

        /// <summary>
        /// The immobilized choice forces VaryPrimaryByChannel and locks out the other types; a real
        /// command re-enables them but keeps the type currently chosen.
        /// </summary>
        private void UpdateCycleGenerationType()
        {
            if (_selectedFirstCommand != null && _selectedFirstCommand.Name == ColumnNameImmobilizedValues)
            {
                CycleGenerationType = CycleGenerationType.VaryPrimaryByChannel;
                RaisePropertyChanged(() => CycleGenerationType);
                AllCycleGenerationTypeAllowed = false;
            }
            else
            {
                AllCycleGenerationTypeAllowed = true;
            }
        }

        private void InitiateFirstCommandColumnsAndRows()
        {
            // Cached cells belong to the old column set and are dropped so the grid recreates them
            // through CreateCellFirst.
            FirstCellDataMapping?.RemoveAll();

            FirstColumns.Clear();
            // With the immobilized placeholder the table gets no columns, so
            // IsFirstColumnsExisting turns false; otherwise the order is No, Solution, the
            // optional concentration, molecular weight and dilution columns, then user-defined
            // columns.
            if (_selectedFirstCommand != null && _selectedFirstCommand.Name != ColumnNameImmobilizedValues)
            {
                FirstColumns.Add(new ColumnViewModel(ColumnNameRowNumber, ColumnType.RowNumberType, false));
                FirstColumns.Add(new ColumnViewModel(ColumnNameSolution, ColumnType.StringType, false));
                if (_selectedFirstCommand.IsConcentrationVariable)
                {
                    FirstColumns.Add(new ColumnViewModel(ColumnNameConcentration, ColumnType.NumericType, false));
                }
                if (_selectedFirstCommand.IsMolecularWeightVariable)
                {
                    FirstColumns.Add(new ColumnViewModel(ColumnNameMolecularWeight, ColumnType.NumericType, false));
                }
                if (_selectedFirstCommand.IsDilutionVariable)
                {
                    FirstColumns.Add(new ColumnViewModel(ColumnNameDilution, ColumnType.NumericType, false));
                }

                foreach (var customVariable in _selectedFirstCommand.CustomVariables)
                {
                    // Custom text variables become string columns and any other value type a
                    // numeric column; only these columns carry the user-defined flag read by
                    // GenerateCustomVariableDescriptor.
                    FirstColumns.Add(new ColumnViewModel(customVariable.Name, customVariable.ValueType == VariableValueType.Text ? ColumnType.StringType : ColumnType.NumericType, true));
                }
            }

            // The same row objects go into a new collection instance, so values already typed
            // survive while the bound grid redraws against the new columns.
            FirstAntibodies = new ObservableCollection<AntibodyRow>(FirstAntibodies);
        }

        public CommandViewModel SelectedSecondCommand
        {
            get => _selectedSecondCommand;
            set
            {
                _selectedSecondCommand = value;

                // Mirror of the rule in SelectedFirstCommand: if the new second command is at or
                // before the current first in the first list, the first moves one entry back; e.g.
                // first B in [Immobilized, A, B] and second A gives 1 <= 2, so first becomes
                // Immobilized. The placeholder at index 0 never matches, so index - 1 stays at or
                // above 0.
                var firstSelectedCommand = FirstCommands.FirstOrDefault( x => x.UniqueId == value?.UniqueId);
                if (firstSelectedCommand != null && FirstCommands.IndexOf(firstSelectedCommand) <= FirstCommands.IndexOf(SelectedFirstCommand))
                {
                    SelectedFirstCommand = FirstCommands[FirstCommands.IndexOf(firstSelectedCommand) - 1];
                }

                InitiateSecondCommandColumnsAndRows();
                RaisePropertyChanged(() => SecondAntibodies);
                RaisePropertyChanged(() => SelectedSecondCommand);
                RaisePropertyChanged(() => IsSecondColumnsExisting);
               
                UpdatedSettingValue();
            }
        }
        /// <summary>
        /// Unlike the first table, the second always shows columns once a command is selected, as
        /// it has no immobilized case.
        /// </summary>
        private void InitiateSecondCommandColumnsAndRows()
        {
            SecondCellDataMapping?.RemoveAll();

            SecondColumns.Clear();
            if (_selectedSecondCommand != null)
            {
                SecondColumns.Add(new ColumnViewModel(ColumnNameRowNumber, ColumnType.RowNumberType, false));
                SecondColumns.Add(new ColumnViewModel(ColumnNameSolution, ColumnType.StringType, false));

                if (_selectedSecondCommand.IsConcentrationVariable)
                {
                    SecondColumns.Add(new ColumnViewModel(ColumnNameConcentration, ColumnType.NumericType, false));
                }

                if (_selectedSecondCommand.IsMolecularWeightVariable)
                {
                    SecondColumns.Add(new ColumnViewModel(ColumnNameMolecularWeight, ColumnType.NumericType, false));
                }
                if (_selectedSecondCommand.IsDilutionVariable)
                {
                    SecondColumns.Add(new ColumnViewModel(ColumnNameDilution, ColumnType.NumericType, false));
                }

                foreach (var customVariable in _selectedSecondCommand.CustomVariables)
                {
                    SecondColumns.Add(new ColumnViewModel(customVariable.Name, customVariable.ValueType == VariableValueType.Text ? ColumnType.StringType : ColumnType.NumericType, true));
                }
            }

            SecondAntibodies = new ObservableCollection<AntibodyRow>(SecondAntibodies);
        }

        public ICommand CancelCommand { get; set; }
        public DelegateCommand TransferToMethodCommand { get; set; }

        public void UpdatedSettingValue()
        {
            // Makes the bound transfer button re-query PossibleTransferToMethod.
            TransferToMethodCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Marks the row-number cell of the row as used when its solution is non-empty;
        /// ReturnIfExist only finds cells already created, and the row belongs to one table, so
        /// normally only one of the two lookups succeeds.
        /// </summary>
        public void SolutionValueUpdated(AntibodyRow antibodyRow, string solutionValue)
        {
            // The cast holds because the row-number column is always added first to a non-empty
            // column set.
            var firstCellContainer = SecondCellDataMapping.ReturnIfExist(SecondColumns.FirstOrDefault(), antibodyRow);
            if (firstCellContainer != null)
            {
                ((RowNumberCellViewModel)firstCellContainer).IsUsed = !string.IsNullOrEmpty(antibodyRow.GetValue(ColumnNameSolution));
            }

            var secondCellContainer = FirstCellDataMapping.ReturnIfExist(FirstColumns.FirstOrDefault(), antibodyRow);
            if (secondCellContainer != null)
            {
                ((RowNumberCellViewModel)secondCellContainer).IsUsed = !string.IsNullOrEmpty(antibodyRow.GetValue(ColumnNameSolution));
            }
        }

        /// <summary>
        /// Transfer is allowed when a second command is chosen and at least one second row has a
        /// solution, when a real first command also has at least one filled row, and when no cell
        /// in the relevant grids reports errors; e.g. immobilized first, one filled second row and
        /// no errors gives true.
        /// </summary>
        internal bool PossibleTransferToMethod()
        {
            bool isValid = _selectedSecondCommand != null && SecondAntibodies.Any( x => !string.IsNullOrEmpty(x.GetValue(ColumnNameSolution)));
            if ( _selectedFirstCommand != null && _selectedFirstCommand.Name != ColumnNameImmobilizedValues )
            {
                if (FirstAntibodies.All(x => string.IsNullOrEmpty(x.GetValue(ColumnNameSolution))))
                {
                    isValid = false;
                }
            }
            if (isValid && SecondCellDataMapping.Cells().Any(cell => cell.HasErrors))
            {
                isValid = false;
            }

            if ( isValid && _selectedFirstCommand != null && _selectedFirstCommand.Name != ColumnNameImmobilizedValues )
            {
                if (FirstCellDataMapping.Cells().Any(cell => cell.HasErrors))
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// The column type picks the cell kind; numeric cells get the underlying command of the
        /// current first selection, or null when nothing is selected.
        /// </summary>
        private IDynamicDataGridCellViewModel CreateCellFirst(object column, object row)
        {
            var c = (ColumnViewModel)column;
            var r = (AntibodyRow)row;
            switch (c.ColumnType)
            {
                case ColumnType.StringType:
                    return new TextCellViewModel(r, c.Name);
                case ColumnType.RowNumberType:
                    return new RowNumberCellViewModel(r);
                default:
                    return new NumericCellViewModel(r, c.Name, SelectedFirstCommand?.Command);
            }
        }

        /// <summary>
        /// Same as CreateCellFirst, but numeric cells are tied to the second selected command.
        /// </summary>
        private IDynamicDataGridCellViewModel CreateCellSecond(object column, object row)
        {
            var c = (ColumnViewModel)column;
            var r = (AntibodyRow)row;
            switch (c.ColumnType)
            {
                case ColumnType.StringType:
                    return new TextCellViewModel(r, c.Name);
                case ColumnType.RowNumberType:
                    return new RowNumberCellViewModel(r);
                default:
                    return new NumericCellViewModel(r, c.Name, SelectedSecondCommand?.Command);
            }
        }

        /// <summary>
        /// The command pair suggested by the cycle generator; a missing First value stands for the
        /// immobilized choice.
        /// </summary>
        private EpitopeAssayGuess InitialEpitopeAssayGuess { get; }

        public ObservableCollection<ColumnViewModel> SecondColumns { get; }
        public ObservableCollection<ColumnViewModel> FirstColumns { get; }

        public DynamicDataGridMappedValueHandler SecondCellDataMapping { get; set; }
        public DynamicDataGridMappedValueHandler FirstCellDataMapping { get; set; }
        public bool RemoveExistingCycles
        {
            get => _removeExistingCycles;
            set
            {
                _removeExistingCycles = value;
                RaisePropertyChanged(() => RemoveExistingCycles);
            }
        }

        public bool IsFirstColumnsExisting => FirstColumns.Any();
        public bool IsSecondColumnsExisting => SecondColumns.Any();
        /// <summary>
        /// The only change notification for this property is raised in UpdateCycleGenerationType;
        /// other writes go through the binding.
        /// </summary>
        public CycleGenerationType CycleGenerationType { get; set; }
        public bool AllCycleGenerationTypeAllowed { get; set; }
        public bool IsSettingsPanelExpanded { get; set; }

        /// <summary>
        /// Grows both tables to antibodySize rows numbered from 1 and trims any rows beyond it;
        /// e.g. 96 on empty lists adds rows 1 to 96, a list of 100 loses rows 97 to 100, and 0
        /// removes every row.
        /// </summary>
        private void UpdateAntibodyRows( int antibodySize )
        {
            FirstCellDataMapping?.RemoveAll();
            SecondCellDataMapping?.RemoveAll();

            for ( var i = 1; i < antibodySize + 1; i++ )
            {
                if ( FirstAntibodies.Count < i )
                {
                    FirstAntibodies.Add( new AntibodyRow( this, i ) );
                }
                if ( SecondAntibodies.Count < i )
                {
                    SecondAntibodies.Add( new AntibodyRow( this, i ) );
                }
            }

            if ( FirstAntibodies.Count > antibodySize )
            {
                // The excess rows are copied to a list first because removing them while
                // enumerating the collection itself would throw.
                var firstTemp = FirstAntibodies.Skip( antibodySize ).ToList();
                foreach ( var remove in firstTemp )
                {
                    FirstAntibodies.Remove( remove );
                }
            }

            if (SecondAntibodies.Count > antibodySize)
            {
                var secondTemp = SecondAntibodies.Skip( antibodySize ).ToList();
                foreach ( var remove in secondTemp )
                {
                    SecondAntibodies.Remove( remove );
                }
            }

            // New collection instances plus the notifications below make the grids rebind to the
            // resized row sets.
            FirstAntibodies = new ObservableCollection<AntibodyRow>( FirstAntibodies );
            SecondAntibodies = new ObservableCollection<AntibodyRow>( SecondAntibodies );

            RaisePropertyChanged(() => FirstAntibodies);
            RaisePropertyChanged( () => SecondAntibodies);
        }

        /// <summary>
        /// Strings pass through; for numeric columns an empty value becomes null and other text is
        /// parsed in the current culture, e.g. "1,5" gives 1.5 where the decimal separator is a
        /// comma. Text that double.Parse cannot read throws a FormatException.
        /// </summary>
        private static object ConvertValue(ColumnType columnType, string value)
        {
            return columnType switch
            {
                ColumnType.StringType => value,
                _                     => string.IsNullOrEmpty(value) ? (double?)null : double.Parse(value, CultureInfo.CurrentCulture),
            };
        }

        /// <summary>
        /// Steps run in a fixed order: build the descriptors, refuse a GxP plate conflict,
        /// optionally clear cycles after confirmation, generate, confirm unlocking positions,
        /// replace racks, then close. Each refusal or declined dialog returns before any later
        /// step.
        /// </summary>
        internal void TransferToMethod( )
        {
            List<AntibodyDescriptor> firstAntiBodies = GenerateFirstAntiBodies();
            List<AntibodyDescriptor> secondAntiBodies = GenerateSecondAntiBodies();

            if ( _isGxpPublishedMode )
            {
                List<PlateInformation> gxpPlateInformation = GetGxpPlateInformation();
                // Any hit aborts the whole import with a warning that lists the plate names, using
                // a placeholder text for unnamed plates.
                if ( gxpPlateInformation.Count > 0 )
                {
                    var text = "Import failed due to conflicting plate types. The following plates are used by a locked step and cannot be changed:\n";
                    foreach ( PlateInformation plateInformation in gxpPlateInformation )
                    {
                        text += ( string.IsNullOrEmpty( plateInformation.PlateName ) ? "Empty plate name" : plateInformation.PlateName ) + Environment.NewLine;
                    }

                    _dialogService.ShowMessageBoxWarning(text);
                    return;
                }
            }

            // Cycles are cleared only when there is something to import and the user answers Yes;
            // any other answer leaves the step unchanged.
            if (RemoveExistingCycles && secondAntiBodies.Count > 0)
            {
                if (_dialogService.ShowMessageBoxYesNo("Existing cycles will be removed from the step before data is imported. Do you want to proceed?") != DialogResponse.Yes)
                {
                    return;
                }

                _navigation.RemoveAllCyclesInCurrentStep();
            }

            BusyMouseCursor.Show();

            // The immobilized placeholder is passed as a null first command id, the same
            // convention the initial guess uses.
            var epitopeBinningParameters =
                new EpitopeBinningParameters(
                    firstAntiBodies,
                    secondAntiBodies,
                    _selectedFirstCommand?.Name == ColumnNameImmobilizedValues ? null : _selectedFirstCommand?.UniqueId,
                    _selectedSecondCommand?.UniqueId,
                    CycleGenerationType);

            // One ligand name for each channel from 1 to 8.
            List<string> immobilizedLigands = GetImmobilizedLigands();
            if ( _cycleGenerator.Generate(_method, _assayStep, _assayStepModel, immobilizedLigands, epitopeBinningParameters))
            {
                // This runs after generation: cancelling here returns with the generated cycles in
                // place, while the racks stay unchanged and the view stays open.
                List<PlateInformation> platesInformation = GetInformationAboutPlatesThatNeedsToHavePositionsUnlocked();
                if ( platesInformation.Count > 0 )
                {
                    var text = "The following plates have positions that needs to be unlocked due to plate type change:\n";
                    foreach (PlateInformation plateInformation in platesInformation)
                    {
                        text += (string.IsNullOrEmpty(plateInformation.PlateName) ? "Empty plate name" : plateInformation.PlateName) + Environment.NewLine;
                    }

                    if (_dialogService.ShowMessageBoxOkCancel(text + Environment.NewLine + "Do you want to continue?") == DialogResponse.Ok)
                    {
                        foreach (PlateInformation plateInformation in platesInformation)
                        {
                            _method.Unlock384PositionsInPlate(plateInformation.TrayIndex, plateInformation.RackIndex);
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // Slot 0 of every tray gets the left plate type and slot 1 the right; only the
                // Name is carried over from the old rack object.
                foreach ( PositioningTray tray in _method.Hotel.Trays )
                {
                    tray[0] = new Rack( SelectedRackDefinitionLeft )
                              {
                                  Name = tray[0].Name
                              };
                    tray[1] = new Rack( SelectedRackDefinitionRight )
                              {
                                  Name = tray[1].Name
                              };
                }

                _navigation.CloseAfterImport( null, _method.CustomReagentFlaskContent, this );
            }
        }

        private static List<string> GetImmobilizedLigands() => Enumerable.Range(1, 8).Select(channel => string.Format(CultureInfo.CurrentCulture, "Ligand  {0}", channel)).ToList();

        /// <summary>
        /// For every rack whose plate type would change, the locked vials are gathered as inject
        /// positions and the method is asked whether a locked assay step uses any of them. Rack
        /// index 0 is compared with the left selection and every other index with the right. A null
        /// method gives an empty list.
        /// </summary>
        protected List<PlateInformation> GetGxpPlateInformation()
        {
            var list = new List<PlateInformation>();

            if ( _method is null )
            {
                return list;
            }

            for ( var trayIndex = 0; trayIndex < _method.Hotel.Trays.Count; trayIndex++ )
            {
                PositioningTray positioningTray = _method.Hotel.Trays[trayIndex];

                for ( var rackIndex = 0; rackIndex < positioningTray.Count; rackIndex++ )
                {
                    string fileNameWithoutExtension = rackIndex == 0 ? SelectedRackDefinitionLeft.FileNameWithoutExtension : SelectedRackDefinitionRight.FileNameWithoutExtension;
                    if ( positioningTray[rackIndex].RackDefinition.FileNameWithoutExtension == fileNameWithoutExtension )
                    {
                        continue;
                    }

                    List<InjectPosition> lockedPositions = ( from x in positioningTray[rackIndex].Vials
                                                            where x.IsLocked
                                                            select new InjectPosition( new HotelPosition( trayIndex, rackIndex, x.Row, x.Column ) ) ).ToList();
                    if ( _method.IsAnyPositionUsedInLockedAssayStep( lockedPositions ) )
                    {
                        list.Add( new PlateInformation
                        {
                            PlateName  = positioningTray[rackIndex].Name,
                            TrayIndex  = trayIndex,
                            RackIndex  = rackIndex
                        } );
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Lists each tray's left or right plate whose current definition has more vials than the
        /// selected one and that has a locked vial matched by AnyLocked384Position.
        /// </summary>
        protected List<PlateInformation> GetInformationAboutPlatesThatNeedsToHavePositionsUnlocked()
        {
            var list = new List<PlateInformation>();

            for ( var trayIndex = 0; trayIndex < _method.Hotel.Trays.Count; trayIndex++ )
            {
                PositioningTray positioningTray = _method.Hotel.Trays[trayIndex];
                if (positioningTray[0].RackDefinition.VialsCount > SelectedRackDefinitionLeft.VialsCount && AnyLocked384Position(positioningTray[0]))
                {
                    list.Add( new PlateInformation
                    {
                        PlateName  = positioningTray[0].Name,
                        TrayIndex  = trayIndex,
                        RackIndex  = 0
                    } );
                }

                if (positioningTray[1].RackDefinition.VialsCount > SelectedRackDefinitionRight.VialsCount && AnyLocked384Position(positioningTray[1]))
                {
                    list.Add( new PlateInformation
                    {
                        PlateName  = positioningTray[1].Name,
                        TrayIndex  = trayIndex,
                        RackIndex  = 1
                    } );
                }
            }

            return list;
        }

        private static bool AnyLocked384Position(Rack rack)
        {
            // True when any locked vial has a Row above 11 or a Column equal to 1.
            return rack.Vials.Any(x => ( x.Row > 11 || x.Column == 1 ) && x.IsLocked);
        }

        private List<AntibodyDescriptor> GenerateSecondAntiBodies()
        {
            // Makes one descriptor per second row with a solution, in row order. The
            // concentration, molecular weight and dilution are read only when the command marks
            // them variable and are otherwise null. Those columns were added from the same flags,
            // so First finds them; e.g. Solution "mAb1" with only concentration "10" gives (mAb1,
            // null, null, 10, customs).
            return SecondAntibodies.Where( x => !string.IsNullOrEmpty( x.GetValue( ColumnNameSolution ) ) )
                                .Select( y =>
                                            {
                                                var solutionName     = y.GetValue(ColumnNameSolution);
                                                double? molecularWeight = _selectedSecondCommand.IsMolecularWeightVariable ? (double?)ConvertValue(SecondColumns.First(x => x.Name == ColumnNameMolecularWeight).ColumnType, y.GetValue(ColumnNameMolecularWeight)) : null;
                                                double? dilution        = _selectedSecondCommand.IsDilutionVariable ? (double?)ConvertValue(SecondColumns.First(x => x.Name == ColumnNameDilution).ColumnType, y.GetValue(ColumnNameDilution)): null;
                                                double? concentration   = _selectedSecondCommand.IsConcentrationVariable ? (double?)ConvertValue(SecondColumns.First(x => x.Name == ColumnNameConcentration).ColumnType, y.GetValue(ColumnNameConcentration)): null;
                                              
                                                return new AntibodyDescriptor( solutionName, molecularWeight, dilution, concentration, GenerateCustomVariableDescriptor( SecondColumns, y ));
                                            } ).ToList();
        }

        private List<AntibodyDescriptor> GenerateFirstAntiBodies()
        {
            // With the immobilized placeholder selected the filter rejects every row, so the list
            // is empty and only the second antibodies drive generation.
            return FirstAntibodies.Where( x =>  !string.IsNullOrEmpty(x.GetValue(ColumnNameSolution)) && SelectedFirstCommand.Name != ColumnNameImmobilizedValues)
                .Select( y =>
                {
                    var solutionName     = y.GetValue(ColumnNameSolution);
                    double? molecularWeight = _selectedFirstCommand.IsMolecularWeightVariable ? (double?)ConvertValue(FirstColumns.First(x => x.Name == ColumnNameMolecularWeight).ColumnType, y.GetValue(ColumnNameMolecularWeight)) : null;
                    double? dilution        = _selectedFirstCommand.IsDilutionVariable ? (double?)ConvertValue(FirstColumns.First(x => x.Name == ColumnNameDilution).ColumnType, y.GetValue(ColumnNameDilution)): null;
                    double? concentration   = _selectedFirstCommand.IsConcentrationVariable ? (double?)ConvertValue(FirstColumns.First(x => x.Name == ColumnNameConcentration).ColumnType, y.GetValue(ColumnNameConcentration)): null;

                    return new AntibodyDescriptor( solutionName, molecularWeight, dilution, concentration, GenerateCustomVariableDescriptor( FirstColumns, y ) );
                } ).ToList();
        }

        /// <summary>
        /// Takes only the user-defined columns of the given table and converts each value by its
        /// column type, so an empty numeric custom value becomes null.
        /// </summary>
        private static List<CustomVariableDescriptor> GenerateCustomVariableDescriptor( ObservableCollection<ColumnViewModel> firstColumns, AntibodyRow antibodyRow )
        {
            var list = new List<CustomVariableDescriptor>();
            foreach ( ColumnViewModel columnViewModel in firstColumns.Where( x => x.IsUserDefined ) )
            {
                list.Add( new CustomVariableDescriptor( columnViewModel.Name, ConvertValue( columnViewModel.ColumnType, antibodyRow.GetValue( columnViewModel.Name ) ) ) );
            }
            return list;
        }

        private void CancelWork()
        {
                // ReSharper disable RedundantArgumentDefaultValue
                _navigation.CloseDataImport( null );
                // ReSharper restore RedundantArgumentDefaultValue
        }

        /// <summary>
        /// Gathers the step's solution-variable commands in template order. A command with children
        /// contributes its solution-variable children of any type; a command without children
        /// counts only if it is solution-variable and is an AnalyteCommand or CaptureCommand.
        /// </summary>
        private static List<CommandViewModel> BuildCommandViewModels(AssayStep assayStep, bool useImmobilizedSelection)
        {
            var viewModelList = new List<CommandViewModel>();
            if (useImmobilizedSelection)
            {
                // The placeholder only stands for the immobilized choice; code elsewhere
                // recognises it solely by its name.
                viewModelList.Add( new CommandViewModel( new AnalyteCommand( "Test", 1 ), ColumnNameImmobilizedValues ) );
            }

            foreach (BaseCommand command in assayStep.CycleTemplate.CommandList)
            {
                if (command.ChildCommands.Any())
                {
                    foreach ( BaseCommand svarableCommand in command.ChildCommands )
                    {
                        if ( svarableCommand.IsSolutionVariable )
                        {
                            viewModelList.Add( new CommandViewModel(svarableCommand, svarableCommand.PartNameWithComment));
                        }
                    }
                }
                else if ( command.IsSolutionVariable && command is AnalyteCommand or CaptureCommand)
                {
                    viewModelList.Add( new CommandViewModel( command, command.PartNameWithComment ) );
                }
            }

            // Dropping the last entry makes sure a first command always leaves a later command for
            // the second table; the check on Count keeps the placeholder when the step offers no
            // solution commands.
            if (useImmobilizedSelection && viewModelList.Count > 1)
            {
                viewModelList.Remove(viewModelList.Last());
            }
            return viewModelList;
        }

        #region ICallbackEpitopeBinningSetupViewModel methods

        /// <summary>
        /// Closes the import without applying anything, the same way CancelWork does for the cancel
        /// button.
        /// </summary>
        public void Cancel()
        {
// ReSharper disable RedundantArgumentDefaultValue
            _navigation.CloseDataImport( null );
// ReSharper restore RedundantArgumentDefaultValue
        }

        #endregion

        /// <summary>
        /// Names a plate and its tray and rack slot, for the warning texts and for
        /// Unlock384PositionsInPlate.
        /// </summary>
        public struct PlateInformation
        {
            public string PlateName;
            public int    TrayIndex;
            public int    RackIndex;
        }
    }
}
