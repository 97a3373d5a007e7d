/*
 * Backs the positioning settings panel of a method. It edits the full-plate strategy, the
 * positioning mode and the number of trays on the method's PositioningSettings, rerunning
 * positioning after changes through the shared handler. It builds the displayed list of group view
 * models, reusing existing ones by group. Groups with no rows are dropped, and a
 * CreateNewGroupViewModel entry is appended when any remain. Group view models call back into
 * MoveCommandToGroup and UpdateGroups, while MoveCommandToNewGroup first creates a group. Each
 * move reassigns a command's group, removes the old group once unused, rebuilds the list and
 * reruns positioning. A PositioningUpdated subscription keeps the selected tray count in step with
 * the model.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings
{
    using PositioningSettings = Solrato.Platform20.Common.Positioning.PositioningSettings;

    public class PositioningSettingsViewModel : PropertyChangedNotifier, IPositioningSettingsGroupUpdater
    {
        private readonly Method _method;
        private readonly IPositioningHandler _positioningHandler;
        private NumberOfTraysChoiceViewModel _selectedNumberOfTrays;

        public ObservableCollection<object> PositioningGroups { get; private set; }

        public bool IsGxPPublished { get; }

        public bool IsGxPMode { get; }

        public FullPlateStrategy FullPlateStrategy
        {
            get => _method.PositioningSettings.FullPlateStrategy;
            set
            {
                if(_method.PositioningSettings.FullPlateStrategy == value) return;
                _method.PositioningSettings.FullPlateStrategy = value;
                _positioningHandler.RunPositioning();
                RaisePropertyChanged(() => FullPlateStrategy);
            }
        }

        /// <summary>
        /// true maps to AutoPosition and false to OnlyAutoPositionNewOrChangedRows. Unlike the
        /// other setters there is no equality check, so every set reruns positioning and raises the
        /// change.
        /// </summary>
        public bool AutoRepositionOnManualRepositioning
        {
            get => _method.PositioningSettings.PositioningMode == PositioningMode.AutoPosition;
            set
            {
                _method.PositioningSettings.PositioningMode = value ? PositioningMode.AutoPosition : PositioningMode.OnlyAutoPositionNewOrChangedRows;
                _positioningHandler.RunPositioning();
                RaisePropertyChanged(() => AutoRepositionOnManualRepositioning);
            }
        }

        public PositioningSettingsViewModel(Method method, IPositioningHandler positioningHandler, bool isGxPPublished, bool isGxPmode)
        {
            _method = method;
            _positioningHandler = positioningHandler;
            IsGxPMode = isGxPmode;
            IsGxPPublished = isGxPPublished;
            NumberOfTraysChoices = new List<NumberOfTraysChoiceViewModel>();
            // Builds seven choices, for 0 through 6 trays inclusive. The choice whose count equals
            // DefinedNumberOfTrays becomes selected. If none matches, _selectedNumberOfTrays stays
            // null, and PositioningHandlerOnPositioningUpdated returns early while it is null.
            for (var i = 0; i <= 6; i++)
            {
                NumberOfTraysChoices.Add(new NumberOfTraysChoiceViewModel(i));
            }
            foreach (var item in NumberOfTraysChoices)
            {
                if (item.NumberOfTrays == PositioningSettings.DefinedNumberOfTrays)
                {
                    _selectedNumberOfTrays = item;
                    break;
                }
            }
            
            // PositioningGroups is still null here, so ViewModelForGroup creates a fresh view
            // model for every group.
            UpdateGroups();
            _positioningHandler.PositioningUpdated += PositioningHandlerOnPositioningUpdated;

        }

        /// <summary>
        /// Runs after positioning and catches a tray count changed in the model rather than through
        /// this view model. For example, if 2 is selected and the model now holds 3, choice 3 is
        /// stored and the change is raised. The setter is bypassed, so there is no unlock and no
        /// further positioning run. A matching count returns early with no notification.
        /// </summary>
        private void PositioningHandlerOnPositioningUpdated(object sender, System.EventArgs eventArgs)
        {
            if (_selectedNumberOfTrays == null || PositioningSettings.DefinedNumberOfTrays == _selectedNumberOfTrays.NumberOfTrays)
                return;
            
            foreach (var item in NumberOfTraysChoices)
            {
                if (PositioningSettings.DefinedNumberOfTrays == item.NumberOfTrays)
                {
                    _selectedNumberOfTrays = item;
                    RaisePropertyChanged(() => SelectedNumberOfTrays);
                    break;
                }
            }
        }

        public PositioningSettings PositioningSettings => _method.PositioningSettings;

        public IList<NumberOfTraysChoiceViewModel> NumberOfTraysChoices { get; }

        /// <summary>
        /// The value must not be null, because its NumberOfTrays is read. The order is fixed: store
        /// the count, unlock positions in trays outside it, then rerun positioning with the two
        /// false arguments.
        /// </summary>
        public NumberOfTraysChoiceViewModel SelectedNumberOfTrays
        {
            get => _selectedNumberOfTrays;
            set
            {
                if (_selectedNumberOfTrays == value) return;

                _selectedNumberOfTrays = value;
                PositioningSettings.DefinedNumberOfTrays = _selectedNumberOfTrays.NumberOfTrays;
                _method.UnlockPositionsInUnselectedNumberOfTrays(PositioningSettings.DefinedNumberOfTrays);
                _positioningHandler.RunPositioning(false, false);
                RaisePropertyChanged(() => SelectedNumberOfTrays);
            }
        }

        /// <summary>
        /// Each group view model, reused or new, rebuilds its rows before filtering, so the
        /// Subgroups.Any() test below sees current rows.
        /// </summary>
        public void UpdateGroups()
        {
            var groupVms = _method.PositioningSettings.Groups.Select(ViewModelForGroup).ToList();
            foreach (var groupVm in groupVms)
            {
                groupVm.UpdateGroups();
            }

            var namedPositionGroups = new List<PositioningGroup>();
            foreach (AssayStep step in _method.AllStepsRecursively())
            {
                if (step is AssayStepImmobilization itemImmobilizationStep)
                {
                    namedPositionGroups.AddRange(itemImmobilizationStep.AssayStepImmobilizationAlternatives.
                        SelectMany(alternativeStep => alternativeStep.CycleTemplate.CommandList).SelectMany(command =>
                    {
                        var groups = new List<PositioningGroup>
                        {
                            command.PositioningGroup
                        };
                        if (command.IsMix)
                        {
                            groups.AddRange(new[]
                            {
                                command.MixSolutionGroup,
                                command.MixWellGroup
                            });
                        }

                        return groups;
                    }));
                }
            }

            // Only groups referenced by at least one listed row are shown. Groups without rows
            // stay in the settings but get no view model in the list. The collection holds object
            // so that the create-new entry can sit beside the groups.
            PositioningGroups = new ObservableCollection<object>(
                groupVms.Where(g => g.Subgroups.Any())
            );
            RaisePropertyChanged(() => PositioningGroups);

            // The create-new entry is added only when at least one group is shown, so an empty
            // list stays empty. Adding it to the ObservableCollection raises its own collection
            // notification.
            if (PositioningGroups.Any())
            {
                PositioningGroups.Add(new CreateNewGroupViewModel(this));
            }
        }

        /// <summary>
        /// Cycle instances are refreshed first, so that the step walk in UpdateGroups and the later
        /// positioning run work on the refreshed cycles.
        /// </summary>
        public void ResetPositioning()
        {
            RefreshCycleInstances();
            UpdateGroups();
            _positioningHandler.RunPositioning();
        }

        /// <summary>
        /// Looks in the currently displayed list only; ?. covers the first call, when the list is
        /// still null. A group hidden earlier for having no rows is not in the list, so it gets a
        /// new view model.
        /// </summary>
        private PositioningGroupViewModel ViewModelForGroup(PositioningGroup positioningGroup)
        {
            return PositioningGroups?.Where(pg => pg is PositioningGroupViewModel).Cast<PositioningGroupViewModel>().FirstOrDefault(pg => pg.Group == positioningGroup)
                   ?? new PositioningGroupViewModel(positioningGroup, _method, _positioningHandler, this, IsGxPPublished);
        }

        /// <summary>
        /// The new group copies pooling and direction from the group the row currently uses for its
        /// role. A mix-well row always gets pooling off and type MixWith; every other role gets
        /// type Predip. The default branch covers Injection rows.
        /// </summary>
        internal void MoveCommandToNewGroup(SubgroupViewModel subgroup)
        {
            PositioningGroup group;
            switch (subgroup.RowType)
            {
                case PositionRowType.Predip:
                    group = _method.PositioningSettings.CreateGroup("CreatedFromCommandDragging", subgroup.Command.PredipGroup.PoolingAllowed, subgroup.Command.PredipGroup.PositioningDirection, PositioningGroupType.Predip);
                    break;
                case PositionRowType.PredipMixSolution:
                    group = _method.PositioningSettings.CreateGroup("CreatedFromCommandDragging", subgroup.Command.PredipMixSolutionGroup.PoolingAllowed, subgroup.Command.PredipMixSolutionGroup.PositioningDirection, PositioningGroupType.Predip);
                    break;
                case PositionRowType.MixPosition:
                    group = _method.PositioningSettings.CreateGroup("CreatedFromCommandDragging", false, subgroup.Command.MixWellGroup.PositioningDirection, PositioningGroupType.MixWith);
                    break;
                case PositionRowType.MixSolution:
                    group = _method.PositioningSettings.CreateGroup("CreatedFromCommandDragging", subgroup.Command.MixSolutionGroup.PoolingAllowed, subgroup.Command.MixSolutionGroup.PositioningDirection, PositioningGroupType.Predip);
                    break;
                case PositionRowType.FlankingInjection:
                    group = _method.PositioningSettings.CreateGroup("CreatedFromCommandDragging", ((AbaCommand) subgroup.Command).FlankingSolutionGroup.PoolingAllowed, ((AbaCommand) subgroup.Command).FlankingSolutionGroup.PositioningDirection, PositioningGroupType.Predip);
                    break;
                default:
                    group = _method.PositioningSettings.CreateGroup("CreatedFromCommandDragging", subgroup.Command.PositioningGroup.PoolingAllowed, subgroup.Command.PositioningGroup.PositioningDirection, PositioningGroupType.Predip);
                    break;
            }

            MoveCommandToGroup(subgroup.Command, group, subgroup.RowType);
        }

        /// <summary>
        /// The old group is remembered before the reference is replaced, then removed if unused.
        /// This happens before the list is rebuilt and positioning rerun, so neither step sees it.
        /// FlankingInjection casts to AbaCommand, so it expects an Aba command.
        /// </summary>
        internal void MoveCommandToGroup(BaseCommand command, PositioningGroup group, PositionRowType type)
        {
            PositioningGroup groupToRemoveFrom;
            switch (type)
            {
                case PositionRowType.Predip:
                    groupToRemoveFrom = command.PredipGroup;
                    command.PredipGroup = group;
                    break;
                case PositionRowType.PredipMixSolution:
                    groupToRemoveFrom = command.PredipMixSolutionGroup;
                    command.PredipMixSolutionGroup = group;
                    break;
                case PositionRowType.MixPosition:
                    groupToRemoveFrom = command.MixWellGroup;
                    command.MixWellGroup = group;
                    break;
                case PositionRowType.MixSolution:
                    groupToRemoveFrom = command.MixSolutionGroup;
                    command.MixSolutionGroup = group;
                    break;
                case PositionRowType.FlankingInjection:
                    var abaCommand = (AbaCommand) command;
                    groupToRemoveFrom = abaCommand.FlankingSolutionGroup;
                    abaCommand.FlankingSolutionGroup = group;
                    break;
                default:
                    groupToRemoveFrom = command.PositioningGroup;
                    command.PositioningGroup = group;
                    break;
            }

            RemoveGroupIfEmpty(groupToRemoveFrom);
            UpdateGroups();
            _positioningHandler.RunPositioning();
        }

        /// <summary>
        /// A group counts as empty only if no command or child command in any step references it in
        /// any role. The mix roles count only when IsMix is true, and the predip role only when
        /// UsePredipPosition is true. Flanking counts for Aba commands, and the four solution
        /// groups count for InjectAndElute commands. For example, a group used only as a
        /// WashSolutionGroup is kept, though it shows no row.
        /// </summary>
        private void RemoveGroupIfEmpty(PositioningGroup group)
        {
            var isEmpty = _method.AllStepsRecursively().Select(s => s.CycleTemplate)
                .SelectMany(c => c.FetchCommandsAndChildCommands()).All(c =>
                    c.PositioningGroup != group && (!c.IsMix || (c.MixWellGroup != group && c.MixSolutionGroup != group && c.PredipMixSolutionGroup != group)) && (!c.UsePredipPosition || c.PredipGroup != group) && (c.CommandType != CommandType.Aba || ((AbaCommand)c).FlankingSolutionGroup != group) && (c.CommandType != CommandType.InjectAndElute || (((InjectAndEluteCommand)c).WashSolutionGroup != group && ((InjectAndEluteCommand)c).ElutionSolutionGroup != group && ((InjectAndEluteCommand)c).DepositionSolutionGroup != group && ((InjectAndEluteCommand)c).ReturnPositionGroup != group)));
            if (isEmpty)
            {
                _method.PositioningSettings.Groups.Remove(group);
            }
        }

        public void RefreshCycleInstances()
        {
            _method.RefreshCycleInstances();
        }
    }
}
