/*
 * Extends the step queue with editing: it creates editable step items, removes, copies and
 * reorders steps, and answers the parent and child questions that the items ask during drag and
 * drop. Each item it builds receives this object both as its selection callback and as its edit
 * callback, so the items' remove, copy and move commands come back here. Structural changes are
 * reported to the external callback (removals, moves, copies), and after a change the code selects
 * a neighbouring step so that the queue keeps a selection. Only one level of nesting is searched:
 * top-level steps and their direct children.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Solrato.Platform20.Common.Resources.DragAndDrop;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class StepQueueEditableViewModel : StepQueueViewModel, IStepQueueItemEditableViewModelCallback, IItemsControlDragAndDropViewModel
    {
        /// <summary>
        /// The same callback object is also passed to the base class, which uses it to publish the
        /// selected step's content.
        /// </summary>
        private readonly IStepQueueEditableViewModelCallback _callback;
        /// <summary>
        /// The list of step types offered for adding new steps; the setter raises a notification so
        /// a bound menu refreshes.
        /// </summary>
        private IList<StepQueueItemTypeSelectionViewModel> _availableStepTypeViewModels;

        public IList<StepQueueItemTypeSelectionViewModel> AvailableStepTypeViewModels
        {
            get { return _availableStepTypeViewModels; }
            set
            {
                _availableStepTypeViewModels = value;
                RaisePropertyChanged(() => AvailableStepTypeViewModels);
            }
        }
        
        public StepQueueEditableViewModel([NotNull] IList<StepQueueItemTypeSelectionViewModel> availableStepTypes, bool isGxPMode, bool isGxPPublished, IStepQueueEditableViewModelCallback callback) : base(isGxPMode, isGxPPublished, callback)
        {
            _callback = callback;
            AvailableStepTypeViewModels = availableStepTypes;
        }

        public void OnRemoveStepCommand(StepQueueItemViewModel stepToRemove)
        {
            // An index of -1 means the step is not top level; it is then looked for among the
            // direct children of each top-level step.
            var removedStepQueueItemViewModelIndex = IndexOfQueueItem(stepToRemove);

            //Is this a step or a repetition/nested step?
            bool wasSelected = stepToRemove.IsSelected || stepToRemove.HasSelectedSubStep;
            // wasSelected is read before removal because removing can change which item is
            // selected.
            if (removedStepQueueItemViewModelIndex == -1)
            {
                //This must be a repetition/nested step.
                //Find a step with a repetition that the view model is part of.
                StepQueueItemViewModel selectedStepViewModel = null;
                foreach (StepQueueItemViewModel removeStepQueueItemViewModel in StepQueueItems)
                {
                    // Only the first parent that holds the step is changed; that parent is
                    // reselected if the removed child or one of its own children was selected.
                    if (removeStepQueueItemViewModel.Children.Contains(stepToRemove))
                    {
                        selectedStepViewModel = removeStepQueueItemViewModel;
                        selectedStepViewModel.RemoveChild(stepToRemove);
                        break;
                    }
                }
                if (selectedStepViewModel != null && wasSelected)
                {
                    selectedStepViewModel.IsSelected = true;
                }
            }
            else
            {
                RemoveStep(stepToRemove);

                if (wasSelected)
                {
                    // Chooses the new selection when a selected top-level step goes away. For
                    // example, with A, B, C and selected C at index 2 removed, two items remain
                    // and item 1 (B) is selected; removing A at index 0 selects the new first item
                    // instead. When the queue becomes empty nothing is selected.
                    if (StepQueueItems.Count == 1 || StepQueueItems.Count != 0 && removedStepQueueItemViewModelIndex == 0)
                    {
                        StepQueueItems[0].IsSelected = true;
                    }
                    else if (StepQueueItems.Count != 0)
                    {
                        StepQueueItems[removedStepQueueItemViewModelIndex - 1].IsSelected = true;
                    }
                }
            }

            // The callback must get the content before Dispose, because disposing the item
            // disposes its Content and sets it to null.
            _callback.StepRemoved(stepToRemove.Content);
            stepToRemove.Dispose();

            // Only top-level items are searched here, so a selected child step does not get this
            // refresh.
            StepQueueItems.FirstOrDefault(x => x.IsSelected)?.UpdateUsedFlowCells();
        }

        public void RemoveStep(StepQueueItemViewModel stepToRemove)
        {
            // Removes from the top-level list only; removing an item that is not in it changes
            // nothing.
            StepQueueItems.Remove(stepToRemove);
        }

        public void RemoveStepWithContent(IStepQueueItemContentViewModel content, bool selectNewStep)
        {
            RemoveStep(GetStepQueueItemForContent(content));
            // Selects the last remaining top-level step, not a neighbour of the removed one; with
            // an empty queue nothing is selected.
            if (selectNewStep && StepQueueItems.Count > 0)
            {
                var index = StepQueueItems.Count - 1;
                StepQueueItems[index].IsSelected = true;
            }
        }

        public void CopyStep(StepQueueItemViewModel step)
        {
            // The external callback makes the copy and decides where it goes; a null result means
            // no copy was made and the selection stays as it is.
            var newStep = _callback.CopyStep(step);
            if (newStep != null)
            {
                newStep.IsSelected = true;
            }
        }

        public StepQueueItemViewModel GetParentStep(StepQueueItemViewModel child)
        {
            // Returns the first top-level step whose direct children contain the child, or null
            // for a top-level or unknown step.
            return StepQueueItems.FirstOrDefault(stepQueueItemViewModel => stepQueueItemViewModel.Children.Contains(child));
        }

        public bool HasSameParent(StepQueueItemViewModel step1ViewModel, StepQueueItemViewModel step2ViewModel)
        {
            // Finds the first parent of step1 and asks whether it also holds step2; if step1 has
            // no parent the answer is false, even if neither step has one.
            foreach (var stepQueueItemViewModel in StepQueueItems)
            {
                if (stepQueueItemViewModel.Children.Contains(step1ViewModel))
                {
                    return stepQueueItemViewModel.Children.Contains(step2ViewModel);
                }
            }

            return false;
        }

        public bool IsChildStep(StepQueueItemViewModel stepQueueItemViewModel)
        {
            return StepQueueItems.Any(step => step.Children.Contains(stepQueueItemViewModel));
        }

        public void ChildStepMoved(int fromIndex, int toIndex, StepQueueItemViewModel stepQueueItemViewModel)
        {
            // Only forwards the child move; the item has already reordered its own Children before
            // calling this.
            _callback.ChildStepMoved(fromIndex, toIndex, stepQueueItemViewModel);
        }

        public void CreateAndSelectNewStep(IStepQueueItemContentViewModel stepContent)
        {
            // Setting IsSelected runs StepSelected in the base class, which deselects every other
            // step and publishes the new content.
            var newStep = CreateNewStep(stepContent);
            newStep.IsSelected = true;
        }

        /// <summary>
        /// This is not declared as override, so it hides the base method: a call through a
        /// StepQueueViewModel reference runs the base version, which builds a step without an edit
        /// callback. Here the queue is passed both as selection callback and as edit callback, so
        /// the new item's IsEditable is true.
        /// </summary>
        public StepQueueItemViewModel CreateNewStep(IStepQueueItemContentViewModel stepContent)
        {
            var stepQueueItem = new StepQueueItemViewModel(stepContent, this, this, IsGxPMode, IsGxPPublished);
            StepQueueItems.Add(stepQueueItem);
            return stepQueueItem;
        }

        public void CreateNewChildStep(IStepQueueItemContentViewModel newChildContentViewModel, StepQueueItemViewModel parent)
        {
            // Uses the editable item constructor; the base class's static AddChildStep skips a
            // child that is already present and raises no Children notification.
            var newChild = new StepQueueItemViewModel(newChildContentViewModel, this, this, IsGxPMode, IsGxPPublished);
            AddChildStep(newChild, parent);
        }

        public void Move(int fromIndex, int toIndex, object draggedValue)
        {
            // The callback is told about the move before the collection is reordered, so it
            // receives the original indices.
            _callback.StepMoved(fromIndex, toIndex);
            StepQueueItems.Move(fromIndex, toIndex);
            // After the move the dragged item sits at toIndex, so this selects the moved step.
            StepQueueItems[toIndex].IsSelected = true;
        }

        public void InsertQueueItem(int index, StepQueueItemViewModel stepViewModel)
        {
            // Inserts without selecting it or notifying the external callback.
            StepQueueItems.Insert(index, stepViewModel);
        }
    }
}
