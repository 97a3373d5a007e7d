/*
 * Shows one positioning group of a method's positioning settings as a drop target, listing every
 * command role that points at the group. The constructor and UpdateGroups walk all steps
 * recursively. For each command they create one SubgroupViewModel per role whose group reference
 * is this group. The pooling and direction setters write straight to the shared PositioningGroup
 * model and then rerun positioning through the handler. Reordering and drops change the method's
 * group list or a command's group reference, then hand control to the owning
 * PositioningSettingsViewModel, which rebuilds the displayed groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings
{
    public class PositioningGroupViewModel : PropertyChangedNotifier, IElementDropTargetViewModel
    {
        private readonly Method _method;
        private readonly IPositioningHandler _positioningHandler;
        private readonly PositioningSettingsViewModel _positioningSettingsViewModel;

        public PositioningGroup Group { get; }
        public ObservableCollection<SubgroupViewModel> Subgroups { get; private set; }

        public WellColor ContentColor => WellColoring.ColorFor(Group);

        public bool IsPooled
        {
            get { return Group.PoolingAllowed; }
            set
            {
                if (Group.PoolingAllowed == value) return;
                Group.PoolingAllowed = value;
                // The check reads PoolingAllowed after the write, so only turning pooling on can
                // prompt. The unlock happens only for a group with locked positions that is not
                // GxP published, and only if the user agrees. Positioning reruns whatever the
                // answer.
                if (Group.PoolingAllowed && _positioningHandler.GroupHasLockedPositions(Group) && !IsGxPPublished && _positioningHandler.AskToUnlockGroup())
                {
                    _positioningHandler.UnlockAllInGroup(Group);
                }
                _positioningHandler.RunPositioning();
                RaisePropertyChanged(() => IsPooled);
            }
        }

        public bool IsGxPPublished { get; private set; }

        public PositioningDirection PositioningDirection
        {
            get { return Group.PositioningDirection; }
            set
            {
                if (Group.PositioningDirection == value) return;
                Group.PositioningDirection = value;
                _positioningHandler.RunPositioning();
                RaisePropertyChanged(() => PositioningDirection);
            }

        }

        public PositionDirectionSelectionViewModel PositionDirectionSelectionViewModel { get; }

        /// <summary>
        /// A new command is built on each get, and the index is looked up when it runs, so it
        /// follows the current order. At index 0 the target would be -1, and MoveUpButtonVisible is
        /// false there.
        /// </summary>
        public ICommand MoveGroupUpCommand
            => new DelegateCommand(() => { MoveGroupTo(_method.PositioningSettings.Groups.IndexOf(Group) - 1); });

        public ICommand MoveGroupDownCommand
            => new DelegateCommand(() => { MoveGroupTo(_method.PositioningSettings.Groups.IndexOf(Group) + 1); });

        /// <summary>
        /// Removal shifts later groups down before the insert. Moving C down in [A,B,C,D] goes from
        /// index 2 to target 3: removal gives [A,B,D], and inserting at 3 gives [A,B,D,C]. Moving C
        /// up to target 1 gives [A,C,B,D].
        /// </summary>
        private void MoveGroupTo(int targetIndex)
        {
            _method.PositioningSettings.Groups.Remove(Group);
            _method.PositioningSettings.Groups.Insert(targetIndex, Group);
            // Group order feeds positioning, so positioning is rerun. The owner then rebuilds its
            // displayed list in the new order.
            _positioningHandler.RunPositioning();
            _positioningSettingsViewModel.UpdateGroups();
        }

        public bool MoveUpButtonVisible => _method.PositioningSettings.Groups.IndexOf(Group) > 0;

        public bool MoveDownButtonVisible => _method.PositioningSettings.Groups.IndexOf(Group) < _method.PositioningSettings.Groups.Count - 1;

        public PositioningGroupViewModel(PositioningGroup group, Method method, IPositioningHandler positioningHandler, PositioningSettingsViewModel positioningSettingsViewModel, bool isGxPPublished)
        {
            _method = method;
            _positioningHandler = positioningHandler;
            _positioningSettingsViewModel = positioningSettingsViewModel;
            IsGxPPublished = isGxPPublished;
            Group = group;
            // Rows are built at once, so later command changes show only after UpdateGroups.
            Subgroups = new ObservableCollection<SubgroupViewModel>(CreateCommands());
            PositionDirectionSelectionViewModel = new PositionDirectionSelectionViewModel(this);

        }

        private IEnumerable<SubgroupViewModel> CreateCommands()
        {
            foreach (var step in _method.AllStepsRecursively())
            {
                foreach (var viewModel in SubgroupViewModels(step))
                {
                    yield return viewModel;
                }
            }
        }

        /// <summary>
        /// Each filter tests one role, so a command that uses this group in several roles yields
        /// several rows. The rows come in a fixed order: predip, predip mix solution, mix solution,
        /// mix well, flanking, injection. The flanking query filters on CommandType.Aba before the
        /// cast, so only Aba commands are cast to AbaCommand.
        /// </summary>
        private IEnumerable<SubgroupViewModel> SubgroupViewModels(AssayStep step)
        {
            foreach (var command in step.CycleTemplate.CommandList.Where(c => c.PredipGroup == Group))
                yield return new SubgroupViewModel(step, command, PositionRowType.Predip, _positioningSettingsViewModel);

            foreach (var command in step.CycleTemplate.CommandList.Where(c => c.PredipMixSolutionGroup == Group))
                yield return new SubgroupViewModel(step, command, PositionRowType.PredipMixSolution, _positioningSettingsViewModel);

            foreach (var command in step.CycleTemplate.CommandList.Where(c => c.MixSolutionGroup == Group))
                yield return new SubgroupViewModel(step, command, PositionRowType.MixSolution, _positioningSettingsViewModel);

            foreach (var command in step.CycleTemplate.CommandList.Where(c => c.MixWellGroup == Group))
                yield return new SubgroupViewModel(step, command, PositionRowType.MixPosition, _positioningSettingsViewModel);

            foreach (var command in step.CycleTemplate.CommandList
                         .Where(c => c.CommandType == CommandType.Aba)
                         .Where(c => ((AbaCommand)c).FlankingSolutionGroup == Group))
            {
                yield return new SubgroupViewModel(step, command, PositionRowType.FlankingInjection, _positioningSettingsViewModel);
            }

            foreach (var command in step.CycleTemplate.CommandList.Where(c => c.PositioningGroup == Group))
                yield return new SubgroupViewModel(step, command, PositionRowType.Injection, _positioningSettingsViewModel);
        }

        /// <summary>
        /// The collection is replaced rather than edited, so only the property change tells
        /// bindings about the new rows.
        /// </summary>
        public void UpdateGroups()
        {
            Subgroups = new ObservableCollection<SubgroupViewModel>(CreateCommands());
            RaisePropertyChanged(() => Subgroups);
        }

        /// <summary>
        /// Only the first row is checked; rows of other kinds in the group are not examined. For
        /// example, if the first row is MixSolution and the dragged row is MixPosition, the
        /// comparison is false == true, so the drop is refused.
        /// </summary>
        public bool IsValidDropTarget(object dragViewModel)
        {
            if (!(dragViewModel is SubgroupViewModel subgroupDragViewModel)) return false;

            SubgroupViewModel firstElement = Subgroups.FirstOrDefault();
            if (firstElement != null)
            {
                // only drop within the same target type (plate or solution)
                return (firstElement.RowType == PositionRowType.MixPosition) == (subgroupDragViewModel.RowType == PositionRowType.MixPosition);
            }

            // allow to drop anything in an empty group, except for a plate mix dilution
            return subgroupDragViewModel.RowType != PositionRowType.MixPosition;
        }

        public void DragEnter(object dragViewModel)
        {
        }

        public void DragLeave(object dragViewModel)
        {
        }

        /// <summary>
        /// The same-kind test is repeated here because Drop can be called without
        /// IsValidDropTarget. The owner reassigns the command, removes the old group if it is left
        /// unused, rebuilds and reruns positioning.
        /// </summary>
        public void Drop(object dragViewModel)
        {
            if (!(dragViewModel is SubgroupViewModel subgroupViewModel)) return;

            SubgroupViewModel firstElement = Subgroups.FirstOrDefault();
            if (firstElement != null && (firstElement.RowType == PositionRowType.MixPosition) != (subgroupViewModel.RowType == PositionRowType.MixPosition)) return;

            _positioningSettingsViewModel.MoveCommandToGroup(subgroupViewModel.Command, Group, subgroupViewModel.RowType);
        }
    }
}
