/*
 * Builds the cycle run list table for a method, with one row per cycle and channel, and columns
 * picked from per-command choice groups in an available-versus-shown chooser. Refresh rebuilds the
 * rows from the method's assay steps and used channels. It also rebuilds the source column choices
 * from the method's commands. It then fills the shown targets either with the default choices of a
 * priority command or with column definitions saved in the method's CycleRunListSettings. Every
 * add, remove or move goes through PopulateTableColumns, which republishes Columns; once columns
 * were changed by hand, it also writes the shown set back to the settings so ReadSavedSettings can
 * restore it. Cell values come from lambdas that look up a command cycle's position row and the
 * channel data for the row's channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.CycleRunList;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.Components.GroupChooserControl;
using Solrato.Platform20.Control.Common.Formatters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    public class CycleRunListViewModel : PropertyChangedNotifier, IGroupChooserViewModel, IDisposable
    {
        /// <summary>
        /// Shared by every instance. These two columns always lead the table, ahead of the chosen
        /// ones (see PopulateTableColumns).
        /// </summary>
        private static readonly CycleNumberColumnViewModel CycleNumberColumn = new CycleNumberColumnViewModel();
        private static readonly StepPurposeColumnViewModel StepPurposeColumn = new StepPurposeColumnViewModel();

        /// <summary>
        /// Order in which FindDefaultCommand picks the command whose default columns are shown when
        /// nothing was chosen by hand. A method with Capture, Aba and General commands gets its
        /// defaults from Aba, because Analyte and SingleCycleKinetics are absent.
        /// </summary>
        private static readonly ReadOnlyCollection<CommandType> DefaultCommandPrioOrder = new List<CommandType>
        {
            CommandType.Analyte,
            CommandType.SingleCycleKinetics,
            CommandType.Aba,
            CommandType.General
        }.AsReadOnly();

        /// <summary>
        /// Command types whose solution column is built as a solution-with-control cell, carrying
        /// the control type the method reports for the solution name.
        /// </summary>
        public static readonly IReadOnlyList<CommandType> CommandsWithControls = new List<CommandType>
        {
            CommandType.Capture,
            CommandType.Analyte,
            CommandType.Enhancement,
            CommandType.General,
            CommandType.SingleCycleKinetics,
            CommandType.Aba,
            CommandType.Dual,
            CommandType.Poly,
            CommandType.InjectAndElute
        }.AsReadOnly();

        /// <summary>
        /// The method being displayed. Its steps feed the rows and columns, and its
        /// CycleRunListSettings hold the persisted channel and column choices.
        /// </summary>
        private Method Model { get; }

        /// <summary>
        /// Set once in the constructor. When true, the position header is always the plain position
        /// name and HasMultiChannel is false.
        /// </summary>
        private readonly bool _hasSolrato1SeriesConfiguration;

        /// <summary>
        /// Rebuilt in place by PopulateAviableColumns. Because it is a plain list, changes are
        /// announced by raising SourceRoots explicitly.
        /// </summary>
        private readonly List<CycleRunListColumnChoiceGroup> _sourceRoots = new List<CycleRunListColumnChoiceGroup>();
        public IEnumerable SourceRoots { get { return _sourceRoots; } }

        /// <summary>
        /// Holds either a whole CycleRunListColumnChoiceGroup or a single CycleRunListColumnChoice;
        /// AddSelectedColumn handles both shapes.
        /// </summary>
        private object _sourceSelected;
        public object SourceSelected
        {
            get { return _sourceSelected; }
            set
            {
                if (_sourceSelected == value) { return; }
                _sourceSelected = value;
                // The add command's availability depends only on this selection, so it is
                // re-queried on each change.
                _addItemCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => SourceSelected);
            }
        }

        /// <summary>
        /// Shown groups in display order. Each name appears once, because groups are created only
        /// through FindOrCreateTargetGroup or after a clear in PopulateSelectedDefaultColumns. Each
        /// choice sits in exactly one group, which GroupContainingItem relies on.
        /// </summary>
        private readonly ObservableCollection<CycleRunListColumnChoiceGroup> _targetRoots = new ObservableCollection<CycleRunListColumnChoiceGroup>();
        /// <summary>
        /// Reorders whole groups within _targetRoots; moving a single choice is done by its owning
        /// group instead.
        /// </summary>
        private readonly ListItemMover<CycleRunListColumnChoiceGroup> _targetMover;
        public IEnumerable TargetRoots { get { return _targetRoots; } }

        /// <summary>
        /// Takes the same two shapes as SourceSelected. Delete and both move commands depend on it,
        /// so all three are re-queried on change.
        /// </summary>
        private object _targetSelected;
        public object TargetSelected {
            get { return _targetSelected; }
            set
            {
                if (_targetSelected == value) { return; }
                _targetSelected = value;
                _delItemCommand.RaiseCanExecuteChanged();
                _moveUpCommand.RaiseCanExecuteChanged();
                _moveDownCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => TargetSelected);
            }
        }

        /// <summary>
        /// Decides on each refresh whether the shown columns come from saved settings or from
        /// defaults. Adding or removing a column sets it, but moving does not, so a reorder is
        /// written to the model only when the flag is already set.
        /// </summary>
        protected bool ColumnsManuallyChanged { get; set; }

        /// <summary>
        /// Chooser interface members with fixed answers: targets are never locked or lockable, are
        /// shown as a tree rather than a list, and can be reordered.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return false;
            }
        }

        public bool IsLockable
        {
            get
            {
                return false;
            }
        }

        public bool TargetAsList { get { return false; } }
        public bool CanReorderTargets { get { return true; } }

        private readonly DelegateCommand _addItemCommand;
        public ICommand AddItemCommand { get { return _addItemCommand; } }

        private readonly DelegateCommand _delItemCommand;
        public ICommand DelItemCommand { get { return _delItemCommand; } }

        private readonly DelegateCommand _moveUpCommand;
        public ICommand MoveItemUpCommand { get { return _moveUpCommand; } }

        private readonly DelegateCommand _moveDownCommand;
        public ICommand MoveItemDownCommand { get { return _moveDownCommand; } }

        /// <summary>
        /// Replaced wholesale by RefreshRows. SequenceEqual compares element by element, so two
        /// empty lists count as equal and raise no change.
        /// </summary>
        private List<CycleRowViewModel> _cycleRows = new List<CycleRowViewModel>();
        public List<CycleRowViewModel> CycleRows
        {
            get { return _cycleRows; }
            private set
            {
                if (value.SequenceEqual(_cycleRows)) { return; }
                _cycleRows = value;
                RaisePropertyChanged(() => CycleRows);
            }
        }

        /// <summary>
        /// Table columns in display order: the two fixed columns, then each chosen column in target
        /// group order.
        /// </summary>
        private ObservableCollection<CycleRunListColumnViewModel> _columns = new ObservableCollection<CycleRunListColumnViewModel>();
        public ObservableCollection<CycleRunListColumnViewModel> Columns
        {
            get { return _columns; }
            private set
            {
                if (value.SequenceEqual(_columns)) { return; }
                _columns = value;
                RaisePropertyChanged(() => Columns);
            }
        }


        /// <summary>
        /// Backing value read by RefreshRows. The constructor and ReadSavedSettings load it from
        /// the model without raising a change.
        /// </summary>
        private bool _showAllChannels;
        public bool ShowAllChannels
        {
            get { return _showAllChannels; }
            set
            {
                if (_showAllChannels == value) { return; }
                _showAllChannels = value; 
                // Written to the model before Refresh because CreatePositionColumnChoice reads the
                // model setting, not this field, to pick the position header while the columns are
                // rebuilt.
                Model.CycleRunListSettings.ShowAllChannels = value;
                Refresh();
                RaisePropertyChanged(() => ShowAllChannels);
            }
        }

        /// <summary>
        /// Multi-channel display is offered only when the series-one configuration flag passed to
        /// the constructor is false.
        /// </summary>
        public bool HasMultiChannel
        {
            get { return !_hasSolrato1SeriesConfiguration; }
        }

        public EstimatedRuntimeViewModel EstimatedRuntimeViewModel { get; } = new EstimatedRuntimeViewModel();

        /// <summary>
        /// Lets the dynamic grid ask a column for its cell in a row. Both arguments are cast, so
        /// only this view model's column and row types may be passed.
        /// </summary>
        public DynamicDataGridMappedValueHandler RowColumnMapping { get; } = new DynamicDataGridMappedValueHandler((column, row) => ((CycleRunListColumnViewModel)column).ValueFor((CycleRowViewModel)row));

        /// <summary>
        /// The commands and the mover must exist before anything touches selections or targets. The
        /// channel flag is copied before Refresh because RefreshRows reads it. ReadSavedSettings
        /// runs after Refresh because it matches saved definitions against the source choices
        /// Refresh just built. On construction ColumnsManuallyChanged is still false, so Refresh
        /// first shows defaults, which saved settings may then replace.
        /// </summary>
        public CycleRunListViewModel(Method model, bool hasSeries1Configuration)
        {
            Model = model;
            _targetMover = new ListItemMover<CycleRunListColumnChoiceGroup>(_targetRoots);
            _addItemCommand = new DelegateCommand(AddSelectedColumn, CanAddSelectedColumn);
            _delItemCommand = new DelegateCommand(RemoveSelectedColumn, CanRemoveSelectedColumn);
            _moveUpCommand = new DelegateCommand(MoveSelectedUp, CanMoveSelectedUp);
            _moveDownCommand = new DelegateCommand(MoveSelectedDown, CanMoveSelectedDown);
            _hasSolrato1SeriesConfiguration = hasSeries1Configuration;
            _showAllChannels = model.CycleRunListSettings.ShowAllChannels;
            Refresh();
            ReadSavedSettings();
        }

        /// <summary>
        /// Restores the shown columns from the model. Each saved definition is matched by group
        /// name against CommandName and by ColumnKey against VariableName. Definitions with no
        /// matching source choice are dropped silently. When the flag is set but no definitions
        /// were saved, the current targets are left as they are.
        /// </summary>
        private void ReadSavedSettings()
        {
            // Only the field is updated; the rows built by the preceding Refresh already used the
            // same model value.
            _showAllChannels = Model.CycleRunListSettings.ShowAllChannels;
            this.ColumnsManuallyChanged = Model.CycleRunListSettings.ColumnsManuallyChanged;

            if (this.ColumnsManuallyChanged && Model.CycleRunListSettings.ShownColumns.Any())
            {
                _targetRoots.Clear();
                foreach (ColumnDefinition columnDefinition in Model.CycleRunListSettings.ShownColumns)
                {
                    // SingleOrDefault gives null when nothing matches, but throws if two groups or
                    // two choices share the name or key.
                    CycleRunListColumnChoice choice = _sourceRoots.SingleOrDefault(g => g.Name == columnDefinition.CommandName)?.Items.SingleOrDefault(i => i.ColumnKey == columnDefinition.VariableName);
                    if (choice != null)
                    {
                        // Groups are appended in order of first appearance, so the saved group and
                        // column order is rebuilt as it was written.
                        FindOrCreateTargetGroup(columnDefinition.CommandName).Items.Add(choice);
                    }
                }
            }
            // Runs even when nothing was restored, so Columns always reflects the current targets.
            this.PopulateTableColumns();
        }

        /// <summary>
        /// A group can move up unless it is already first. For a choice, the group check never
        /// matches and the owning group decides. A selection of neither type yields true.
        /// </summary>
        private bool CanMoveSelectedUp()
        {
            if (TargetSelected == null) { return false; }
            if (TargetSelected == _targetRoots.FirstOrDefault()) { return false; }

            var item = TargetSelected as CycleRunListColumnChoice;
            return item == null || GroupContainingItem(item).CanMoveUp(item);
        }

        /// <summary>
        /// For a valid selection, exactly one of the two casts succeeds. The table is rebuilt
        /// because column order follows target order, and both move commands are re-queried because
        /// the selection's position changed.
        /// </summary>
        private void MoveSelectedUp()
        {
            var group = TargetSelected as CycleRunListColumnChoiceGroup;
            if (group != null) { _targetMover.MoveUp(group); }

            var item = TargetSelected as CycleRunListColumnChoice;
            if (item != null) { GroupContainingItem(item).MoveUp(item); }

            this.PopulateTableColumns();
            _moveUpCommand.RaiseCanExecuteChanged();
            _moveDownCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Mirror of CanMoveSelectedUp, checking against the last group instead of the first.
        /// </summary>
        private bool CanMoveSelectedDown()
        {
            if (TargetSelected == null) { return false; }
            if (TargetSelected == _targetRoots.LastOrDefault()) { return false; }

            var item = TargetSelected as CycleRunListColumnChoice;
            return item == null || GroupContainingItem(item).CanMoveDown(item);
        }

        private void MoveSelectedDown()
        {
            var group = TargetSelected as CycleRunListColumnChoiceGroup;
            if (group != null) { _targetMover.MoveDown(group); }

            var item = TargetSelected as CycleRunListColumnChoice;
            if (item != null) { GroupContainingItem(item).MoveDown(item); }

            this.PopulateTableColumns();
            _moveUpCommand.RaiseCanExecuteChanged();
            _moveDownCommand.RaiseCanExecuteChanged();
        }

        private bool CanAddSelectedColumn()
        {
            return _sourceSelected != null;
        }

        /// <summary>
        /// Adding a group merges its items into the target group with the same name, creating that
        /// group if needed. Adding a single choice files it under its column's group name, next to
        /// its siblings. Either way the flag is set, so PopulateTableColumns saves the new
        /// selection.
        /// </summary>
        private void AddSelectedColumn()
        {
            var group = _sourceSelected as CycleRunListColumnChoiceGroup;
            if (group != null)
            {
                FindOrCreateTargetGroup(group.Name).AddAllNew(group.Items);
                this.ColumnsManuallyChanged = true;
            }

            var item = _sourceSelected as CycleRunListColumnChoice;
            if (item != null)
            {
                FindOrCreateTargetGroup(item.Column.GroupName).AddIfNew(item);
                this.ColumnsManuallyChanged = true;
            }

            this.PopulateTableColumns();
        }

        private bool CanRemoveSelectedColumn()
        {
            return _targetSelected != null;
        }

        /// <summary>
        /// Removing a choice that leaves its group empty also removes the group, so no empty group
        /// heading stays in the tree.
        /// </summary>
        private void RemoveSelectedColumn()
        {
            var group = _targetSelected as CycleRunListColumnChoiceGroup;
            if (group != null)
            {
                _targetRoots.Remove(group);
                this.ColumnsManuallyChanged = true;
            }

            var item = _targetSelected as CycleRunListColumnChoice;
            if (item != null)
            {
                var itemGroup = GroupContainingItem(item);
                itemGroup.Items.Remove(item);

                if (!itemGroup.Items.Any())
                {
                    _targetRoots.Remove(itemGroup);
                }
                this.ColumnsManuallyChanged = true;
            }
            this.PopulateTableColumns();
        }

        /// <summary>
        /// Single throws unless exactly one target group holds the choice; the invariant on
        /// _targetRoots keeps that count at one.
        /// </summary>
        private CycleRunListColumnChoiceGroup GroupContainingItem(CycleRunListColumnChoice item)
        {
            return _targetRoots.Single(g => g.Items.Contains(item));
        }

        /// <summary>
        /// Groups are matched by name, so adding choices of the same command twice reuses one
        /// group. A new group is appended at the end.
        /// </summary>
        private CycleRunListColumnChoiceGroup FindOrCreateTargetGroup(string name)
        {
            CycleRunListColumnChoiceGroup group = _targetRoots.SingleOrDefault(g => g.Name == name);
            if (group != null) { return group; }

            group = new CycleRunListColumnChoiceGroup(name);
            _targetRoots.Add(group);
            return group;
        }

        /// <summary>
        /// Rebuilds both rows and columns from the current model state; neither depends on the
        /// other.
        /// </summary>
        internal void Refresh()
        {
            RefreshRows();
            RefreshColumns();
        }

        /// <summary>
        /// Numbers cycles from 1 across all assay steps in order, and emits one row per used
        /// channel per cycle, flagging the first used channel. With channels 1 and 3 used, all
        /// channels shown, and steps yielding two and one cycles, the rows are cycle 1 on channels
        /// 1 and 3, cycle 2 on 1 and 3, and cycle 3 on 1 and 3. With ShowAllChannels off, only the
        /// channel 1 rows remain. No used channel gives an empty table.
        /// </summary>
        private void RefreshRows()
        {
            var cycleNumber = 0;
            var rows = new List<CycleRowViewModel>();

            // Checks channel numbers from 1 through the highest; a highest of 0 yields an empty
            // range.
            List<int> usedChannels = Enumerable.Range(1, Model.CalculateMaxChannelNumber()).Where(i => Model.IsChannelUsed(i)).ToList();
            if (usedChannels.Any())
            {
                if (!ShowAllChannels)
                {
                    // Keeps only the lowest used channel, so each cycle gets a single row.
                    usedChannels = usedChannels.Take(1).ToList();
                }
                int firstChannel = usedChannels.First();

                foreach (var assayStep in Model.AssaySteps)
                {
                    foreach (var cycleInstance in assayStep.TotalCycleRunCollection)
                    {
                        // Incremented before use, so numbering starts at 1 and continues across
                        // steps instead of restarting per step.
                        cycleNumber++;

                        // A cycle instance may belong to the step itself or to one of its direct
                        // children, identified by AssayStepId.
                        AssayStep currentAssayStep = FindStep(assayStep, cycleInstance.AssayStepId);
                        rows.AddRange(usedChannels.Select(
                            channel => new CycleRowViewModel(cycleNumber, channel, channel == firstChannel, currentAssayStep, cycleInstance)));
                    }
                }
            }

            CycleRows = rows;
        }

        /// <summary>
        /// First throws InvalidOperationException when neither the step nor any direct child has
        /// the id; deeper levels are not searched.
        /// </summary>
        private static AssayStep FindStep(AssayStep assayStep, string assayStepId)
        {
            return assayStep.Id == assayStepId
                ? assayStep
                : assayStep.ChildSteps.First(x => x.Id == assayStepId);
        }

        /// <summary>
        /// Source choices are rebuilt first because both branches select from them. In the saved
        /// branch, ReadSavedSettings clears the targets and re-matches them against the new choice
        /// objects. Otherwise the targets are reset to defaults, discarding earlier picks that were
        /// never flagged as manual.
        /// </summary>
        private void RefreshColumns()
        {
            PopulateAviableColumns();

            if (ColumnsManuallyChanged)
            {
                ReadSavedSettings();
            }
            else
            {
                PopulateSelectedDefaultColumns();
            }

            PopulateTableColumns();
        }

        /// <summary>
        /// Saving only happens after a manual change. The saved definitions use the same group name
        /// and ColumnKey that ReadSavedSettings matches on. So a column whose heading changes but
        /// whose key stays the same, such as concentration shown in another unit, survives a
        /// reload.
        /// </summary>
        private void PopulateTableColumns()
        {
            List<CycleRunListColumnViewModel> lstSelectedColumns = SelectedColumns().ToList();
            Columns = new ObservableCollection<CycleRunListColumnViewModel>(new List<CycleRunListColumnViewModel>
               {
                   CycleNumberColumn,
                   StepPurposeColumn
               }.Concat(lstSelectedColumns));

            if (ColumnsManuallyChanged)
            {
                Model.CycleRunListSettings.ColumnsManuallyChanged = true;
                Model.CycleRunListSettings.ShownColumns = lstSelectedColumns.Select(c => new ColumnDefinition() {CommandName = c.GroupName, VariableName = c.ColumnKey}).ToList();
            }
        }


        /// <summary>
        /// FindDefaultCommand falls back to the first available command, so it is null only when no
        /// command qualifies; the source then stays empty. Otherwise one group is built per
        /// distinct command name, in order of first appearance.
        /// </summary>
        private void PopulateAviableColumns()
        {
            _sourceRoots.Clear();
            IEnumerable<BaseCommand> availableCommands = AviableCommands();

            var defaultCommand = FindDefaultCommand();
            if (defaultCommand == null) { return; }

            foreach (string commandName in availableCommands.Select(c => c.Name).Distinct())
            {
                _sourceRoots.Add(CreateColumns(commandName));
            }
            RaisePropertyChanged(() => SourceRoots);
        }

        /// <summary>
        /// All commands sharing the name are gathered, so a column appears if any of them makes the
        /// value variable. The command type of the first one picks the builder.
        /// </summary>
        private CycleRunListColumnChoiceGroup CreateColumns(string command)
        {
            List<BaseCommand> commands = AviableCommands().Where(c => c.Name == command).ToList();
            // The list is never empty, because the name was taken from these same commands.
            CommandType commandType = commands.First().CommandType;

            switch (commandType)
            {
                case CommandType.Dual:
                    return this.CreateDualColumns(command, commandType, commands);
                case CommandType.Aba:
                    return CreateAbaColumns(command, commandType, commands);
                case CommandType.Poly:
                    return CreatePolyColumns(command, commandType, commands);
                case CommandType.InjectAndElute:
                    return CreateInjectAndEluteColumns(command, commandType, commands);
                default:
                    return CreateDefaultColumns(command, commandType, commands);
            }
        }

        /// <summary>
        /// Child blocks are emitted for the largest used-child count among the commands, labelled A
        /// to E. With counts 3 and 2, the blocks are A, B and C; children beyond the fifth get no
        /// columns. Dissociation time and flow rate are checked on each command's first child only
        /// and use child data index 0.
        /// </summary>
        private CycleRunListColumnChoiceGroup CreatePolyColumns(string command, CommandType commandType, List<BaseCommand> baseCommands)
        {
            var commandGroup = new CycleRunListColumnChoiceGroup(command);
            bool isControlSolution = CommandsWithControls.Contains(commandType);
            int childCommandCount = baseCommands.Max(x => x.GetUsedChildCommands().Count);

            if (childCommandCount > 0)
            {
                CreateChildCommandColumns("A", 0, command, commandType, baseCommands, commandGroup, isControlSolution);
            }

            if (childCommandCount > 1)
            {
                CreateChildCommandColumns("B", 1, command, commandType, baseCommands, commandGroup, isControlSolution);
            }

            if (childCommandCount > 2)
            {
                CreateChildCommandColumns("C", 2, command, commandType, baseCommands, commandGroup, isControlSolution);
            }

            if (childCommandCount > 3)
            {
                CreateChildCommandColumns("D", 3, command, commandType, baseCommands, commandGroup, isControlSolution);
            }

            if (childCommandCount > 4)
            {
                CreateChildCommandColumns("E", 4, command, commandType, baseCommands, commandGroup, isControlSolution);
            }

            if (baseCommands.Any(x => x.ChildCommands[0].IsDissociationTimeVariable))
            {
                commandGroup.Items.Add(CreateDissociationTimeColumnChoice(command, "Dissociation time", 0));
            }

            if (baseCommands.Any(x => x.ChildCommands[0].IsFlowRateVariable))
            {
                commandGroup.Items.Add(CreateFlowRateColumnChoice(command, 0));
            }

            this.CreateCustomVariablesColumns(command, baseCommands, commandGroup, 0);
            return commandGroup;
        }

        /// <summary>
        /// Position and solution columns are always added for the child. Molecular weight,
        /// concentration, contact time and predip columns are added only when some command makes
        /// them variable, or uses predip, on this child. The position lookup reads the first
        /// injection row, while childIndex goes to the column as its child cycle data index. For
        /// childIndex 1 the headings are "Position B" and "Solution B".
        /// </summary>
        private void CreateChildCommandColumns(string childNameIdentifier, int childIndex, string command, CommandType commandType, List<BaseCommand> baseCommands, CycleRunListColumnChoiceGroup commandGroup, bool isControlSolution)
        {
            commandGroup.Items.Add(CreatePositionColumnChoice(command, 0, "Position " + childNameIdentifier, childIndex));
            commandGroup.Items.Add(CreateSolutionColumnChoice(command, "Solution " + childNameIdentifier, isControlSolution, childIndex));

            if (baseCommands.Any(x => x.ChildCommands[childIndex].IsMolecularWeightVariable))
            {
                commandGroup.Items.Add(CreateMolecularWeightColumnChoice(command, "Molecular weight " + childNameIdentifier, childIndex));
            }

            if (baseCommands.Any(x => x.ChildCommands[childIndex].IsConcentrationVariable))
            {
                // The heading carries the unit for the command type, but the key omits it, so
                // saved selections still match after the unit changes.
                commandGroup.Items.Add(CreateConcentrationColumnChoice(command, 0, "Concentration " + childNameIdentifier + " (" +
                                       ConcentrationFormatter.TypeToString(Model.GetConcentrationUnitForCommand(commandType)) + ")", "Concentration " + childNameIdentifier, childIndex));
            }

            if (baseCommands.Any(x => x.ChildCommands[childIndex].IsContactTimeVariable))
            {
                commandGroup.Items.Add(
                    IntegerColumnChoice(
                        "Contact time " + childNameIdentifier,
                        command,
                        true,
                        childIndex,
                        (cmd, row) => FindContactTime(FindPositionRow(cmd, PositionRowType.Injection))));
            }

            if (baseCommands.Any(x => x.ChildCommands[childIndex].UsePredipPosition))
            {
                commandGroup.Items.Add(CreatePredipPositionColumnChoice(command, ParameterIds.PositionPredip.DisplayName + " " + childNameIdentifier, childIndex));
            }
        }

        /// <summary>
        /// Dual commands always get two child blocks, A and B, whatever the used-child count. The
        /// dissociation, flow rate and custom columns follow the poly layout.
        /// </summary>
        private CycleRunListColumnChoiceGroup CreateDualColumns(string command, CommandType commandType, List<BaseCommand> baseCommands)
        {
            var commandGroup = new CycleRunListColumnChoiceGroup(command);
            bool isControlSolution = CommandsWithControls.Contains(commandType);
            CreateChildCommandColumns("A", 0, command, commandType, baseCommands, commandGroup, isControlSolution);
            CreateChildCommandColumns("B", 1, command, commandType, baseCommands, commandGroup, isControlSolution);

            if (baseCommands.Any(x => x.ChildCommands[0].IsDissociationTimeVariable))
            {
                commandGroup.Items.Add(CreateDissociationTimeColumnChoice(command, "Dissociation time", 0));
            }

            if (baseCommands.Any(x => x.ChildCommands[0].IsFlowRateVariable))
            {
                commandGroup.Items.Add(CreateFlowRateColumnChoice(command, 0));
            }

            this.CreateCustomVariablesColumns(command, baseCommands, commandGroup, 0);
            return commandGroup;
        }

        /// <summary>
        /// Columns are laid out in a fixed order. The order is solution B, flanking solution and
        /// time, injection and flanking positions, molecular weight, concentration, contact time,
        /// post-analyte dissociation, flow rate, mix and predip. Molecular weight also appears when
        /// a command has a fixed value, not only a variable one.
        /// </summary>
        private CycleRunListColumnChoiceGroup CreateAbaColumns(string command, CommandType commandType, List<BaseCommand> baseCommand)
        {
            CycleRunListColumnChoiceGroup commandGroup = new CycleRunListColumnChoiceGroup(command);
            var isControlSolution = CommandsWithControls.Contains(commandType);

            commandGroup.Items.Add(CreateSolutionColumnChoice(command, ParameterIds.AnalyteSolutionB.DisplayName, isControlSolution, null));
            CreateFlankingRelatedColumns(baseCommand, commandGroup, command);
            commandGroup.Items.Add(CreatePositionColumnChoice(command, 0, false, null));
            commandGroup.Items.Add(CreateFlankingPositionColumnChoice(command));

            if (baseCommand.Any(x => x.IsMolecularWeightVariable || x.MolecularWeight.HasValue))
            {
                commandGroup.Items.Add(CreateMolecularWeightColumnChoice(command));
            }

            this.CreateConcentrationColumns(false, baseCommand, commandGroup, command, commandType);

            if (baseCommand.Any(x => x.IsContactTimeVariable))
            {
                commandGroup.Items.Add(CreateContactTimeColumnChoice(command));
            }

            CreateDissociationColumn(baseCommand, commandGroup, command, true);

            if (baseCommand.Any(x => x.IsFlowRateVariable))
            {
                commandGroup.Items.Add(CreateFlowRateColumnChoice(command, null));
            }

            CreateMixColumns(baseCommand, commandGroup, command);

            if (baseCommand.Any(x => x.UsePredipPosition))
            {
                commandGroup.Items.Add(CreatePredipPositionColumnChoice(command, ParameterIds.PositionPredip.DisplayName + " A", null));
            }

            this.CreateCustomVariablesColumns(command, baseCommand, commandGroup, null);
            return commandGroup;
        }

        /// <summary>
        /// The injection position and solution are always shown. They are followed by the wash,
        /// elution, deposition and recovery positions and the wash, elution and deposition
        /// solutions. Each is read from the first row of its type for the row's channel.
        /// </summary>
        private CycleRunListColumnChoiceGroup CreateInjectAndEluteColumns(string command, CommandType commandType, List<BaseCommand> commands)
        {
            var commandGroup = new CycleRunListColumnChoiceGroup(command);
            var isControlSolution = CommandsWithControls.Contains(commandType);

            if (commands.Any(c => c.IsFlowRateVariable)) { commandGroup.Items.Add(CreateFlowRateColumnChoice(command, null)); }
            if (commands.Any(c => c.IsContactTimeVariable)) { commandGroup.Items.Add(CreateContactTimeColumnChoice(command)); }
            commandGroup.Items.Add(CreatePositionColumnChoice(command, 0, false, null));
            commandGroup.Items.Add(CreateSolutionColumnChoice(command, ParameterIds.AnalyteSolution.DisplayName, isControlSolution, null));
            commandGroup.Items.Add(TextColumnChoice(ParameterIds.WashPositionIae.DisplayName, command, null, (cmd, row) => FindSolutionPosition(cmd, PositionRowType.Wash, 0, row)));
            commandGroup.Items.Add(TextColumnChoice(ParameterIds.WashSolutionIae.DisplayName, command, null, (cmd, row) => FindSolutionName(cmd, PositionRowType.Wash, row)));
            commandGroup.Items.Add(TextColumnChoice(ParameterIds.ElutionPosition.DisplayName, command, null, (cmd, row) => FindSolutionPosition(cmd, PositionRowType.Elution, 0, row)));
            commandGroup.Items.Add(TextColumnChoice(ParameterIds.ElutionSolution.DisplayName, command, null, (cmd, row) => FindSolutionName(cmd, PositionRowType.Elution, row)));
            commandGroup.Items.Add(TextColumnChoice(ParameterIds.DepositionPosition.DisplayName, command, null, (cmd, row) => FindSolutionPosition(cmd, PositionRowType.Deposition, 0, row)));
            commandGroup.Items.Add(TextColumnChoice(ParameterIds.DepositionSolution.DisplayName, command, null, (cmd, row) => FindSolutionName(cmd, PositionRowType.Deposition, row)));
            commandGroup.Items.Add(TextColumnChoice(ParameterIds.RecoveryPosition.DisplayName, command, null, (cmd, row) => FindSolutionPosition(cmd, PositionRowType.ReturnPosition, 0, row)));

            // Deposition volume and incubation columns are added once when some command has them
            // variable.
            bool depositionVolumeAdded = false;
            bool incubationTimeAdded = false;
            // Only InjectAndEluteCommand instances can contribute these columns. The flags stop a
            // second variable command from adding a duplicate.
            foreach (BaseCommand baseCommand in commands)
            {
                var iaeCommand = baseCommand as InjectAndEluteCommand;
                if (iaeCommand != null)
                {
                    if (iaeCommand.IsDepositionVolumeVariable && !depositionVolumeAdded) { commandGroup.Items.Add(CreateDepositionVolumeColumnChoice(command, null)); depositionVolumeAdded = true; }
                    if (iaeCommand.IsIncubationTimeVariable && !incubationTimeAdded) { commandGroup.Items.Add(CreateIncubationTimeColumnChoice(command, null)); incubationTimeAdded = true; }
                }
            }

            this.CreateCustomVariablesColumns(command, commands, commandGroup, null);
            return commandGroup;
        }

        /// <summary>
        /// Shared builder for all remaining command types. Single cycle kinetics leaves out the
        /// lone position column and the predip columns, because CreateConcentrationColumns adds
        /// numbered position, predip and concentration columns for each concentration in a cycle.
        /// </summary>
        private CycleRunListColumnChoiceGroup CreateDefaultColumns(string command, CommandType commandType, List<BaseCommand> commands)
        {
            var commandGroup = new CycleRunListColumnChoiceGroup(command);
            bool isSingleCycleKinetics = commandType == CommandType.SingleCycleKinetics;
            var isControlSolution = CommandsWithControls.Contains(commandType);

            if (!isSingleCycleKinetics) { commandGroup.Items.Add(CreatePositionColumnChoice(command, 0, false, null)); }
            commandGroup.Items.Add(CreateSolutionColumnChoice(command, "Solution", isControlSolution, null));
            
            CreateFlankingRelatedColumns(commands, commandGroup, command);

            if (commands.Any(x => x.IsMolecularWeightVariable || x.MolecularWeight.HasValue))
            {
                commandGroup.Items.Add(CreateMolecularWeightColumnChoice(command));
            }

            this.CreateConcentrationColumns(isSingleCycleKinetics, commands, commandGroup, command, commandType);

            // Like molecular weight and concentration, dilution is also shown for a fixed value.
            if (commands.Any(x => x.IsDilutionVariable || x.Dilution.HasValue))
            {
                commandGroup.Items.Add(CreateDilutionColumnChoice(command));
            }

            if (commands.Any(x => x.IsContactTimeVariable))
            {
                commandGroup.Items.Add(CreateContactTimeColumnChoice(command));
            }

            CreateDissociationColumn(commands, commandGroup, command, false);

            if (commands.Any(x => x.IsFlowRateVariable))
            {
                commandGroup.Items.Add(CreateFlowRateColumnChoice(command, null));
            }

            CreateMixColumns(commands, commandGroup, command);

            if (!isSingleCycleKinetics)
            {
                if (commands.Any(x => x.UsePredipPosition))
                {
                    commandGroup.Items.Add(CreatePredipPositionColumnChoice(command, 0, false));
                }
            }

            if (!isSingleCycleKinetics)
            {
                if (commands.Any(x => x.UsePredipMixSolutionPosition))
                {
                    commandGroup.Items.Add(CreatePredipMixSolutionPositionColumnChoice(command, 0, false));
                }
            }

            this.CreateCustomVariablesColumns(command, commands, commandGroup, null);
            return commandGroup;
        }

        /// <summary>
        /// Adds one column per distinct custom variable name across the commands, in first-seen
        /// order. If two commands define a variable with the same name, only one column is made,
        /// and it reads each row's own value by that name.
        /// </summary>
        private void CreateCustomVariablesColumns(string command, List<BaseCommand> commands, CycleRunListColumnChoiceGroup commandGroup, int? childCommandCycledIndex)
        {
            var addedVariables = new List<string>();
            foreach (var command1 in commands)
            {
                foreach (var customVariable in command1.CustomVariables)
                {
                    if (!addedVariables.Contains(customVariable.Name))
                    {
                        commandGroup.Items.Add(CreateCustomVariableColumnChoice(command, customVariable.Name, childCommandCycledIndex));
                        addedVariables.Add(customVariable.Name);
                    }
                }
            }
        }

        /// <summary>
        /// The flanking solution and pre-analyte contact time columns each appear only when some
        /// command makes them variable.
        /// </summary>
        private static void CreateFlankingRelatedColumns(List<BaseCommand> commands, CycleRunListColumnChoiceGroup commandGroup, string command)
        {
            if (commands.Any(c => c.IsSolutionFlankingVariable)) { commandGroup.Items.Add(CreateSolutionFlankingColumnChoice(command)); }
            if (commands.Any(c => c.IsFlankingContactTimeVariable)) { commandGroup.Items.Add(CreateFlankingContactTimeColumnChoice(command)); }
        }

        /// <summary>
        /// Mix position and mix solution position serve both mix options, so they are added once if
        /// either option is variable. The mix solution and fraction columns then follow, each for
        /// its own option.
        /// </summary>
        private void CreateMixColumns(List<BaseCommand> commands, CycleRunListColumnChoiceGroup commandGroup, string command)
        {
            bool isMixSolutionVariable = commands.Any(c => c.IsMixSolutionVariable);
            bool isMixFractionVariable = commands.Any(c => c.IsMixFractionVariable);

            if (isMixSolutionVariable || isMixFractionVariable)
            {
                commandGroup.Items.Add(CreateMixPositionColumnChoice(command));
                commandGroup.Items.Add(CreateMixPositionWithColumnChoice(command));
            }

            if (isMixSolutionVariable) { commandGroup.Items.Add(CreateMixSolutionColumnChoice(command)); }
            if (isMixFractionVariable) { commandGroup.Items.Add(CreateMixFractionColumnChoice(command)); }
        }

        /// <summary>
        /// Aba uses the post-analyte contact time heading and other callers use "Dissociation
        /// time"; both read the first injection row.
        /// </summary>
        private static void CreateDissociationColumn(List<BaseCommand> commands, CycleRunListColumnChoiceGroup commandGroup, string command, bool isAba)
        {
            if (commands.Any(c => c.IsDissociationTimeVariable))
            {
                commandGroup.Items.Add(CreateDissociationTimeColumnChoice(command, isAba ? ParameterIds.PostAnalyteContactTime.DisplayNameWithOutUnit : "Dissociation time",
                    null));
            }
        }

        /// <summary>
        /// For single cycle kinetics, columns are numbered from 1 up to the largest
        /// ConcentrationsPerCycle. With a largest of 3, indexes 1 to 3 each get a position column,
        /// an optional predip column and an optional concentration column, interleaved in that
        /// order and reading the nth injection row. Other types get one unnumbered concentration
        /// column, shown for a fixed concentration too.
        /// </summary>
        private void CreateConcentrationColumns(bool isSingleCycleKinetics, List<BaseCommand> commands, CycleRunListColumnChoiceGroup commandGroup, string command, CommandType commandType)
        {
            if (isSingleCycleKinetics)
            {
                var concentrationsPerCycle = commands.OfType<SingleCycleKineticsCommand>().Max(c => c.ConcentrationsPerCycle);
                for (int i = 0; i < concentrationsPerCycle; i++)
                {
                    commandGroup.Items.Add(CreatePositionColumnChoice(command, i, true, null));

                    if (commands.Any(c => c.UsePredipPosition)) { commandGroup.Items.Add(CreatePredipPositionColumnChoice(command, i, true)); }
                    if (commands.Any(c => c.IsConcentrationVariable)) { commandGroup.Items.Add(CreateConcentrationColumnChoice(command, i, true, Model.GetConcentrationUnitForCommand(CommandType.SingleCycleKinetics))); }
                }
            }
            else
            {
                if (commands.Any(c => c.IsConcentrationVariable || c.Concentration.HasValue))
                    commandGroup.Items.Add(CreateConcentrationColumnChoice(command, 0, false, Model.GetConcentrationUnitForCommand(commandType)));
            }
        }

        /// <summary>
        /// Shows the default-flagged choices of the priority command's source group. That group
        /// exists whenever FindDefaultCommand returns a command, since PopulateAviableColumns
        /// builds from the same commands, so Single finds it. A new group object is created, but it
        /// holds the source's own choice instances.
        /// </summary>
        private void PopulateSelectedDefaultColumns()
        {
            _targetRoots.Clear();

            var command = FindDefaultCommand();
            if (command != null)
            {
                var defaultCommandName = command.Name;
                var group = new CycleRunListColumnChoiceGroup(defaultCommandName);
                AddDefaultColumns(group, _sourceRoots.Single(g => g.Name == defaultCommandName));
                _targetRoots.Add(group);
            }

            RaisePropertyChanged(() => TargetRoots);
        }

        /// <summary>
        /// IsDefaultColumn is set true on position, solution, concentration, molecular weight and
        /// dilution choices, and false on custom variable choices.
        /// </summary>
        private static void AddDefaultColumns(CycleRunListColumnChoiceGroup group, CycleRunListColumnChoiceGroup source)
        {
            foreach (var choice in source.Items.Where(i => i.IsDefaultColumn))
            {
                group.Items.Add(choice);
            }
        }

        /// <summary>
        /// Returns the first command of the highest-priority type present, otherwise the first
        /// available command, otherwise null.
        /// </summary>
        private BaseCommand FindDefaultCommand()
        {
            var availableCommands = AviableCommands().ToList();
            foreach (var prioCommandType in DefaultCommandPrioOrder)
            {
                var defaultCommand = availableCommands.FirstOrDefault(c => c.CommandType == prioCommandType);
                if (defaultCommand != null) { return defaultCommand; }
            }

            return availableCommands.FirstOrDefault();
        }

        /// <summary>
        /// Deferred query over the commands of every step's cycle template from
        /// AllStepsRecursively, leaving out tray eject, wait and running-buffer commands. Each call
        /// re-runs it against the current model.
        /// </summary>
        private IEnumerable<BaseCommand> AviableCommands()
        {
            return
                Model.AllStepsRecursively()
                    .SelectMany(step => step.CycleTemplate.CommandList)
                    .Where(c => c.CommandType != CommandType.EjectTray)
                    .Where(c => c.CommandType != CommandType.Wait)
                    .Where(c => !c.UseRunningBuffer);
        }

        /// <summary>
        /// Marks the first choice of each group as first in its group, then flattens the groups in
        /// order. The marking writes to column objects that are shared with the source choices.
        /// </summary>
        private IEnumerable<CycleRunListColumnViewModel> SelectedColumns()
        {
            foreach (var group in _targetRoots)
            {
                foreach (var item in group.Items)
                {
                    item.Column.IsFirstInGroup = Equals(group.Items.First(), item);
                }
            }

            return _targetRoots.SelectMany(g => g.Items).Select(i => i.Column);
        }

        /// <summary>
        /// The header depends on the display mode. The series-one configuration, or showing all
        /// channels, gives the position display name; otherwise the header is "Leftmost position".
        /// With multiple true and index 1, " 2" is appended. The lambda captures index, so the
        /// column reads the nth injection row.
        /// </summary>
        private CycleRunListColumnChoice CreatePositionColumnChoice(string command, int index, bool multiple, int? childCommandCycleDataIndex)
        {
            string headerName;
            if (_hasSolrato1SeriesConfiguration)
            {
                headerName = ParameterIds.Position.DisplayName;
            }
            else
            {
                headerName = Model.CycleRunListSettings.ShowAllChannels ? ParameterIds.Position.DisplayName : "Leftmost position";
            }
 
            var c = TextColumnChoice(IndexedName(headerName, index, multiple), command, childCommandCycleDataIndex,
                (cmd, row) => FindSolutionPosition(cmd, PositionRowType.Injection, index, row));
            c.IsDefaultColumn = true;
            return c;
        }

        /// <summary>
        /// Same lookup as the other overload, but with a caller-supplied heading and no numbering.
        /// </summary>
        private CycleRunListColumnChoice CreatePositionColumnChoice(string command, int index, string positionName, int? childCommandCycleDataIndex)
        {
            var c = TextColumnChoice(positionName, command, childCommandCycleDataIndex,
                (cmd, row) => FindSolutionPosition(cmd, PositionRowType.Injection, index, row));
            c.IsDefaultColumn = true;
            return c;
        }

        /// <summary>
        /// Reads the nth predip row, numbered like the position columns when multiple is true.
        /// </summary>
        private CycleRunListColumnChoice CreatePredipPositionColumnChoice(string command, int index, bool multiple)
        {
            return TextColumnChoice(IndexedName(ParameterIds.PositionPredip.DisplayName, index, multiple), command, null,
                (cmd, row) => FindSolutionPosition(cmd, PositionRowType.Predip, index, row));
        }

        private CycleRunListColumnChoice CreatePredipPositionColumnChoice(string command, string positionName, int? childCommandCycleDataIndex)
        {
            return TextColumnChoice(positionName, command, childCommandCycleDataIndex,
                (cmd, row) => FindSolutionPosition(cmd, PositionRowType.Predip, 0, row));
        }

        private CycleRunListColumnChoice CreatePredipMixSolutionPositionColumnChoice(string command, int index, bool multiple)
        {
            return TextColumnChoice(IndexedName(ParameterIds.PositionPredipMixSolution.DisplayName, index, multiple), command, null,
                (cmd, row) => FindSolutionPosition(cmd, PositionRowType.PredipMixSolution, index, row));
        }

        /// <summary>
        /// For command types with controls, the cell carries both the solution name and the control
        /// type the method assigns to that name; otherwise the cell is plain text. Both forms are
        /// default columns.
        /// </summary>
        private CycleRunListColumnChoice CreateSolutionColumnChoice(string command, string name, bool isControlSolution, int? childCommandCycleDataIndex)
        {
            if (isControlSolution)
            {
                var c = SolutionWithControlColumnChoice(name, command, childCommandCycleDataIndex,
                                                        (cmd, row) => FindSolutionName(cmd, PositionRowType.Injection, row),
                                                        (cmd, row) => FindControlType(cmd, PositionRowType.Injection, row));
                c.IsDefaultColumn = true;
                return c;
            }

            var defaultColumn = TextColumnChoice(name, command, childCommandCycleDataIndex,
                                                 (cmd, row) => FindSolutionName(cmd, PositionRowType.Injection, row));
            defaultColumn.IsDefaultColumn = true;
            return defaultColumn;
        }

        /// <summary>
        /// Looks up the variable by name in the injection data for the row's channel.
        /// </summary>
        private CycleRunListColumnChoice CreateCustomVariableColumnChoice(string command, string name, int? childCommandCycledIndex)
        {
            var customVariableColumn = TextColumnChoice(name, command, childCommandCycledIndex,
                                                 (cmd, row) => FindCustomVariableValue(cmd, PositionRowType.Injection, row, name));
            customVariableColumn.IsDefaultColumn = false;
            return customVariableColumn;
        }

        /// <summary>
        /// The key leaves out the unit. For index 1 with multiple true, the key is "Concentration
        /// 2" and the heading is that plus the formatted unit in parentheses.
        /// </summary>
        private static CycleRunListColumnChoice CreateConcentrationColumnChoice(string command, int index, bool multiple, ConcentrationUnit concentrationUnit)
        {
            var displayName = IndexedName("Concentration", index, multiple) + ' ' + $"({ConcentrationFormatter.TypeToString(concentrationUnit)})";
            return CreateConcentrationColumnChoice(command, index, displayName, IndexedName("Concentration", index, multiple), null);
        }

        /// <summary>
        /// A fixed concentration comes from the command and a variable one from the channel's cycle
        /// data. When no matching injection row exists, channelData is null, the comparison with
        /// false fails, and the resulting null concentration becomes an empty cell.
        /// </summary>
        private static CycleRunListColumnChoice CreateConcentrationColumnChoice(string command, int index, string concentrationName, string columnKey, int? childCommandCycleDataIndex)
        {
            var column = NumberColumnChoice(concentrationName, columnKey, command, false, childCommandCycleDataIndex,
                (cmd, row) =>
                {
                    var channelData = FindChannelCycleData(cmd, PositionRowType.Injection, index, row);
                    return channelData?.Command.IsConcentrationVariable == false ? channelData.Command.Concentration : channelData?.Concentration;
                });
            column.IsDefaultColumn = true;
            return column;
        }

        private static CycleRunListColumnChoice CreateMolecularWeightColumnChoice(string command)
        {
            return CreateMolecularWeightColumnChoice(command, ParameterIds.MolecularWeight.DisplayNameWithOutUnit, null);
        }

        /// <summary>
        /// Uses the same fixed-or-variable choice as concentration, always from the first injection
        /// row. The heading doubles as the key.
        /// </summary>
        private static CycleRunListColumnChoice CreateMolecularWeightColumnChoice(string command, string heading, int? childCommandCycleDataIndex)
        {
            var column = NumberColumnChoice(heading, heading, command, false, childCommandCycleDataIndex,
                (cmd, row) =>
                {
                    var channelData = FindChannelCycleData(cmd, row);
                    return channelData?.Command.IsMolecularWeightVariable == false ? channelData.Command.MolecularWeight : channelData?.MolecularWeight;
                });
            column.IsDefaultColumn = true;
            return column;
        }

        private static CycleRunListColumnChoice CreateDilutionColumnChoice(string command)
        {
            return CreateDilutionColumnChoice(command, "Dilution", null);
        }
        
        /// <summary>
        /// Fixed dilution comes from the command and variable dilution from the row channel's cycle
        /// data; a missing row gives an empty cell.
        /// </summary>
        private static CycleRunListColumnChoice CreateDilutionColumnChoice(string command, string heading, int? childCommandCycleDataIndex)
        {
            var column = NumberColumnChoice(heading, heading, command, false, childCommandCycleDataIndex,
                (cmd, row) =>
                {
                    var channelData = FindChannelCycleData(cmd, row);
                    return channelData?.Command.IsDilutionVariable == false ? channelData.Command.Dilution : channelData?.Dilution;
                });
            column.IsDefaultColumn = true;
            return column;
        }

        /// <summary>
        /// Flow rate passes firstChannelOnly true, as do all the integer and double columns built
        /// here.
        /// </summary>
        private static CycleRunListColumnChoice CreateFlowRateColumnChoice(string command, int? childCommandCycleDataIndex)
        {
            return IntegerColumnChoice(ParameterIds.FlowRate.DisplayNameWithOutUnit, command, true, childCommandCycleDataIndex,
                (cmd, row) => FindFlowRate(FindPositionRow(cmd, PositionRowType.Injection)));
        }

        private static int FindFlowRate(ICommandPositionRow row)
        {
            // The command on the row's first channel decides fixed versus variable. A variable
            // rate comes from the row itself, not from per-channel data.
            return row.Channels[0].Command.IsFlowRateVariable == false ? row.Channels[0].Command.FlowRate : row.FlowRate;
        }

        private static CycleRunListColumnChoice CreateDissociationTimeColumnChoice(string command, string name, int? childCommandCycledIndex)
        {
            return IntegerColumnChoice(name, command, true, childCommandCycledIndex, 
                (cmd, row) => FindDissociationTime(FindPositionRow(cmd, PositionRowType.Injection)));
        }

        private static int FindDissociationTime(ICommandPositionRow row)
        {
            // Same rule as flow rate: the command's value when fixed, the injection row's value
            // when variable.
            return row.Channels[0].Command.IsDissociationTimeVariable == false ? row.Channels[0].Command.DissociationTime : row.DissociationTime;
        }

        private static CycleRunListColumnChoice CreateContactTimeColumnChoice(string command)
        {
            return IntegerColumnChoice(ParameterIds.ContactTime.DisplayNameWithOutUnit, command, true, null,
                (cmd, row) => FindContactTime(FindPositionRow(cmd, PositionRowType.Injection)));
        }

        private static int FindContactTime(ICommandPositionRow row)
        {
            // Same fixed-or-row rule, applied to contact time.
            return row.Channels[0].Command.IsContactTimeVariable == false ? row.Channels[0].Command.ContactTime : row.ContactTime;
        }

        private static CycleRunListColumnChoice CreateFlankingContactTimeColumnChoice(string command)
        {
            return IntegerColumnChoice(ParameterIds.PreAnalyteContactTime.DisplayNameWithOutUnit, command, true, null,
                (cmd, row) => FindFlankingContactTime(FindPositionRow(cmd, PositionRowType.FlankingInjection)));
        }

        private static int FindFlankingContactTime(ICommandPositionRow row)
        {
            // The flanking row's own contact time serves as the variable value.
            return row.Channels[0].Command.IsFlankingContactTimeVariable == false ? row.Channels[0].Command.FlankingContactTime : row.ContactTime;
        }

        private CycleRunListColumnChoice CreateFlankingPositionColumnChoice(string command)
        {
            return TextColumnChoice(ParameterIds.FlankingPosition.DisplayNameWithOutUnit, command, null, 
                (cmd, row) => FindSolutionPosition(cmd, PositionRowType.FlankingInjection, 0, row));
        }

        private CycleRunListColumnChoice CreateMixPositionColumnChoice(string command)
        {
            return TextColumnChoice(ParameterIds.PositionMix.DisplayName, command, null, 
                (cmd, row) => FindSolutionPosition(cmd, PositionRowType.Mix, 0, row));
        }

        private CycleRunListColumnChoice CreateMixPositionWithColumnChoice(string command)
        {
            return TextColumnChoice(ParameterIds.PositionMixSolution.DisplayName, command, null, 
                (cmd, row) => FindSolutionPosition(cmd, PositionRowType.MixSolution, 0, row));
        }

        private static CycleRunListColumnChoice CreateMixSolutionColumnChoice(string command)
        {
            return TextColumnChoice(ParameterIds.MixSolution.DisplayName, command, null, 
                (cmd, row) => FindSolutionName(cmd, PositionRowType.MixSolution, row));
        }

        private static CycleRunListColumnChoice CreateMixFractionColumnChoice(string command)
        {
            return IntegerColumnChoice(ParameterIds.MixFraction.DisplayNameWithOutUnit, command, true, null,
                (cmd, row) => FindPositionRow(cmd, PositionRowType.Injection).MixFraction);
        }

        private static CycleRunListColumnChoice CreateSolutionFlankingColumnChoice(string command)
        {
            return TextColumnChoice(ParameterIds.FlankingSolution.DisplayName, command, null,
                (cmd, row) => FindSolutionName(cmd, PositionRowType.FlankingInjection, row));
        }

        private static CycleRunListColumnChoice CreateIncubationTimeColumnChoice(string command, int? childCommandCycleDataIndex)
        {
            // Reads from the first elution row rather than the injection row.
            return IntegerColumnChoice("Incubation time", command, true, childCommandCycleDataIndex, (cmd, row) => FindIncubationTime(FindPositionRow(cmd, PositionRowType.Elution)));
        }

        /// <summary>
        /// Returns -1 when the row's first-channel command is not an inject-and-elute command.
        /// </summary>
        private static int FindIncubationTime(ICommandPositionRow row)
        {
            var iaeCommand = row.Channels[0].Command as InjectAndEluteCommand;
            if (iaeCommand != null)
            {
                return iaeCommand.IsIncubationTimeVariable == false ? iaeCommand.IncubationTime : row.IncubationTime;
            }
            return -1;
        }

        private static CycleRunListColumnChoice CreateDepositionVolumeColumnChoice(string command, int? childCommandCycleDataIndex)
        {
            // Reads from the first deposition row, using a double cell because volume is
            // fractional.
            return DoubleColumnChoice("Deposition volume", command, true, childCommandCycleDataIndex, (cmd, row) => FindDepositionVolume(FindPositionRow(cmd, PositionRowType.Deposition)));
        }

        /// <summary>
        /// Same -1 fallback as incubation time, with the variable branch written first.
        /// </summary>
        private static double FindDepositionVolume(ICommandPositionRow row)
        {
            var iaeCommand = row.Channels[0].Command as InjectAndEluteCommand;
            if (iaeCommand != null)
            {
                return iaeCommand.IsDepositionVolumeVariable ? row.DepositionVolume : iaeCommand.DepositionVolume;
            }
            return -1d;
        }

        /// <summary>
        /// Wraps the finder into a cell factory. The heading doubles as the column key used for
        /// saving.
        /// </summary>
        private static CycleRunListColumnChoice IntegerColumnChoice(string heading,
                                                     string command,
                                                     bool firstChannelOnly, 
                                                     int? childCommandCycleDataIndex, 
                                                     Func<CommandCycleData, CycleRowViewModel, int> valueFinder)
        {
            return new CycleRunListColumnChoice(
                new CommandColumnViewModel(heading, heading, command, firstChannelOnly, childCommandCycleDataIndex,
                (cmd, row) => new CycleRunListCellViewModel(valueFinder(cmd, row))));
        }

        private static CycleRunListColumnChoice DoubleColumnChoice(string heading,
                                                     string command,
                                                     bool firstChannelOnly, 
                                                     int? childCommandCycleDataIndex, 
                                                     Func<CommandCycleData, CycleRowViewModel, double> valueFinder)
        {
            return new CycleRunListColumnChoice(
                new CommandColumnViewModel(heading, heading, command, firstChannelOnly, childCommandCycleDataIndex,
                (cmd, row) => new CycleRunListCellViewModel(valueFinder(cmd, row))));
        }

        /// <summary>
        /// Takes a separate key so headings that include units can save under a stable key.
        /// </summary>
        private static CycleRunListColumnChoice NumberColumnChoice(string heading,
                                                    string columnKey,
                                                    string command,
                                                    bool firstChannelOnly, 
                                                    int? childCommandCyleDataIndex, 
                                                    Func<CommandCycleData, CycleRowViewModel, double?> valueFinder)
        {
            return new CycleRunListColumnChoice(
                new CommandColumnViewModel(heading, columnKey, command, firstChannelOnly, childCommandCyleDataIndex,
                (cmd, row) =>
                {
                    var value = valueFinder(cmd, row);
                    // A null value renders as the shared empty cell instead of a cell holding a
                    // number.
                    return !value.HasValue ? CycleRunListColumnViewModel.EmptyCell : new CycleRunListCellViewModel(value.Value);
                }));
        }

        private static CycleRunListColumnChoice SolutionWithControlColumnChoice(string heading,
                                                       string command,
                                                       int? childCommandCycleDataIndex,
                                                       Func<CommandCycleData, CycleRowViewModel, string> valueFinder,
                                                       Func<CommandCycleData, CycleRowViewModel, MethodRunInjectionControlType> controlTypeFinder)
        {
            return new CycleRunListColumnChoice(
                new CommandColumnViewModel(heading, heading, command, false, childCommandCycleDataIndex,
                (cmd, row) => new CycleRunListSolutionWithControlCellViewModel(valueFinder(cmd, row),
                                                                               controlTypeFinder(cmd, row))));
        }

        /// <summary>
        /// Text columns never restrict themselves to the first channel.
        /// </summary>
        private static CycleRunListColumnChoice TextColumnChoice(string heading,
                                              string command,
                                              int? childCommandCycleDataIndex,
                                              Func<CommandCycleData, CycleRowViewModel, string> valueFinder)
        {
            return new CycleRunListColumnChoice(
                new CommandColumnViewModel(heading, heading, command, false, childCommandCycleDataIndex,
                    (cmd, row) => new CycleRunListCellViewModel(valueFinder(cmd, row))));
        }

        /// <summary>
        /// Returns empty text when the command has no row of that type at that index.
        /// </summary>
        private String FindSolutionPosition(CommandCycleData cmd, PositionRowType type, int index, CycleRowViewModel row)
        {
            var channelData = FindChannelCycleData(cmd, type, index, row);
            return channelData != null ? PositionAsString(channelData.SolutionPosition) : "";
        }

        private String PositionAsString(InjectPosition position)
        {
            // Bottles print their own text. Plate positions print the plate name from the method's
            // hotel, a space, then the position.
            return position.IsBottle ? position.ToString() : $"{Model.Hotel.PlateName(position)} {position.HotelPosition.Position.ToString()}";
        }

        private static String FindSolutionName(CommandCycleData cmd, PositionRowType type, CycleRowViewModel row)
        {
            var channelData = FindChannelCycleData(cmd, type, 0, row);
            return channelData != null ? channelData.SolutionName : "";
        }

        /// <summary>
        /// Returns empty text when either the channel data or the named variable is missing.
        /// </summary>
        private static String FindCustomVariableValue(CommandCycleData cmd, PositionRowType type, CycleRowViewModel row, string customVariableName)
        {
            var channelData = FindChannelCycleData(cmd, type, 0, row);
            if (channelData != null)
            {
                var customVariable = channelData.CustomVariableValues.FirstOrDefault(x => x.Name == customVariableName);
                if (customVariable != null)
                {
                    return customVariable.ValueAsStringCurrentCulture;
                }
            }

            return "";
        }

        /// <summary>
        /// Resolves the solution name as the solution column does, then asks the method for that
        /// name's control type.
        /// </summary>
        private MethodRunInjectionControlType FindControlType(CommandCycleData cmd, PositionRowType type, CycleRowViewModel row)
        {
            return Model.ControlTypeFor(FindSolutionName(cmd, type, row));
        }

        /// <summary>
        /// One-based suffix: index 0 with multiple set becomes the name plus " 1". Without
        /// multiple, the index is ignored.
        /// </summary>
        private static string IndexedName(string name, int index, bool multiple)
        {
            if (!multiple) { return name; }
            return name + ' ' + (index + 1);
        }

        /// <summary>
        /// Shorthand for the first injection row.
        /// </summary>
        private static ICommandChannelCycleData FindChannelCycleData(CommandCycleData command, CycleRowViewModel row)
        {
            return FindChannelCycleData(command, PositionRowType.Injection, 0, row);
        }

        /// <summary>
        /// Picks the nth row of the type, then the channel whose number matches the table row's
        /// channel. With rows Injection, FlankingInjection, Injection and index 1, it takes the
        /// third row. A missing row gives null; Single throws if the row lacks that channel or
        /// lists it twice.
        /// </summary>
        private static ICommandChannelCycleData FindChannelCycleData(CommandCycleData command, PositionRowType type, int index, CycleRowViewModel row)
        {
            var positionRow = FindPositionRow(command, type, index);
            if (positionRow == null)
            {
                return null;
            }

            return positionRow.Channels.Single(c => c.ChannelNumber == row.Channel);
        }

        private static ICommandPositionRow FindPositionRow(CommandCycleData command, PositionRowType type)
        {
            return FindPositionRow(command, type, 0);
        }

        /// <summary>
        /// Skipping past the end makes FirstOrDefault return null, which FindChannelCycleData
        /// treats as no data.
        /// </summary>
        private static ICommandPositionRow FindPositionRow(CommandCycleData command, PositionRowType type, int index)
        {
            return command.PositionRows.Where(r => r.PositionRowType == type).Skip(index).FirstOrDefault();
        }

        /// <summary>
        /// Runs the managed cleanup and then suppresses finalization for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls return at once. Only managed cleanup happens: the columns collection is
        /// emptied and released, after which Columns returns null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (_columns != null)
                {
                    _columns.Clear();
                    _columns = null;
                }
            }

            _disposed = true;
        }

        /// <summary>
        /// Set after the first Dispose so that later calls do nothing.
        /// </summary>
        private bool _disposed;
    }
}
