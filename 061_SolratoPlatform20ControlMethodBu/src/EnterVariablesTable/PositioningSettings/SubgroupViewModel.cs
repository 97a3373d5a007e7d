/*
 * One row in the positioning settings list, tying a command in an assay step to a position row
 * type. The row can be dragged and can also be a drop target; the drag data is the view model
 * itself. A drop is allowed only between two such rows where either both are MixPosition or
 * neither is. On a drop, the row picks the group of its own command that matches its own row type
 * and asks the shared PositioningSettingsViewModel to move the dragged command there.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Positioning = Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings
{
    public class SubgroupViewModel : PropertyChangedNotifier, IElementDraggableViewModel, IElementDropTargetViewModel
    {
        internal BaseCommand Command { get; private set; }

        /// <summary>
        /// Prefixes the step's name, so a step named "2" shows as "Step 2".
        /// </summary>
        public string StepName => "Step " + _step.Name;
        public Positioning.PositionRowType RowType { get; set; }

        private readonly AssayStep _step;
        private readonly PositioningSettingsViewModel _positioningSettingsViewModel;

        public SubgroupViewModel(AssayStep step, BaseCommand command, Positioning.PositionRowType rowType, PositioningSettingsViewModel positioningSettingsViewModel)
        {
            RowType = rowType;
            _step = step;
            _positioningSettingsViewModel = positioningSettingsViewModel;
            Command = command;
        }

        /// <summary>
        /// Every row can be dragged.
        /// </summary>
        public bool IsValidDragSource()
        {
            return true;
        }

        /// <summary>
        /// Removing does nothing.
        /// </summary>
        public void Remove() { }

        /// <summary>
        /// Only the MixPosition distinction matters here. MixPosition onto MixSolution is refused,
        /// while Predip onto MixSolution is allowed because neither is MixPosition.
        /// </summary>
        public bool IsValidDropTarget(object dragViewModel)
        {
            var subgroupViewModel = dragViewModel as SubgroupViewModel;

            if (subgroupViewModel == null)
                return false;

            var rigthPosition = RowType == Positioning.PositionRowType.MixPosition;
            var dragPosition = subgroupViewModel.RowType == Positioning.PositionRowType.MixPosition;

            return (dragPosition && rigthPosition) || (!dragPosition && !rigthPosition);
        }

        /// <summary>
        /// Entering and leaving a drag area changes nothing.
        /// </summary>
        public void DragEnter(object dragViewModel) { }

        public void DragLeave(object dragViewModel) { }

        public void Drop(object dragViewModel)
        {
            var subgroupViewModel = dragViewModel as SubgroupViewModel;

            if (subgroupViewModel == null)
                return;

            var dragPosition = subgroupViewModel.RowType == Positioning.PositionRowType.MixPosition;
            var rigthPosition = RowType == Positioning.PositionRowType.MixPosition;

            // Checks the same rule as IsValidDropTarget again, so a drop that was never checked
            // still cannot move a command across the MixPosition boundary.
            if (dragPosition != rigthPosition)
                return;

            Positioning.PositioningGroup positioningGroup;

            // The group is taken from the target row's command, based on the target row's type.
            switch (RowType)
            {
                case Positioning.PositionRowType.MixPosition:
                    positioningGroup = Command.MixWellGroup;
                    break;

                case Positioning.PositionRowType.MixSolution:
                    positioningGroup = Command.MixSolutionGroup;
                    break;

                case Positioning.PositionRowType.Predip:
                    positioningGroup = Command.PredipGroup;
                    break;

                case Positioning.PositionRowType.PredipMixSolution:
                    positioningGroup = Command.PredipMixSolutionGroup;
                    break;

                case Positioning.PositionRowType.FlankingInjection:
                    // This case requires the target command to be an AbaCommand; the cast throws
                    // InvalidCastException otherwise.
                    positioningGroup = ((AbaCommand) Command).FlankingSolutionGroup;
                    break;

                // Any row type without its own case uses the command's general positioning group.
                default:
                    positioningGroup = Command.PositioningGroup;
                    break;
            }

            // Passes the dragged row's own type, not the target's, along with the dragged command.
            _positioningSettingsViewModel.MoveCommandToGroup(subgroupViewModel.Command, positioningGroup, subgroupViewModel.RowType);
        }

        /// <summary>
        /// The view model itself is the drag payload that IsValidDropTarget and Drop later receive.
        /// </summary>
        public object GetDragData()
        {
            return this;
        }
    }
}
