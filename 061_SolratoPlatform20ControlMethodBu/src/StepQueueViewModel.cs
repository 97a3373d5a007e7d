/*
 * Keeps an ordered list of top-level steps, each with one level of child steps, and enforces a
 * single selection across all of them. Items report selection changes through StepSelected, which
 * deselects every other step and child and publishes the selected content to the external
 * callback. Lookups by content and the flat list search the top level first and then each item's
 * direct children. Dispose disposes each top-level item, which in turn disposes its children and
 * content.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class StepQueueViewModel : PropertyChangedNotifier,
        IDisposable,
        IStepQueueItemViewModelCallback
    {
        private readonly IStepQueueViewModelCallback _callback;
        private bool _isDisposed;

        public ObservableCollection<StepQueueItemViewModel> StepQueueItems { get; set; }
        /// <summary>
        /// These helpers read StepQueueItems directly, so they cannot be used after Dispose has set
        /// it to null.
        /// </summary>
        public int Count => StepQueueItems.Count;

        public StepQueueItemViewModel FirstQueueItem => StepQueueItems.FirstOrDefault();
        public StepQueueItemViewModel LastQueueItem => StepQueueItems.LastOrDefault();
        public IStepQueueItemContentViewModel FirstQueueItemContent => StepQueueItems.FirstOrDefault()?.Content;

        /// <summary>
        /// Looks only at top-level items; when a child step is selected this returns null, because
        /// selecting a child deselects its parent.
        /// </summary>
        public StepQueueItemViewModel SelectedItem => StepQueueItems.FirstOrDefault(item => item.IsSelected);

        public bool IsGxPPublished { get; }
        public bool IsGxPMode { get; }

        public StepQueueViewModel(bool isGxPMode, bool isGxPPublished, IStepQueueViewModelCallback callback)
        {
            _callback = callback;
            IsGxPMode = isGxPMode;
            IsGxPPublished = isGxPPublished;

            StepQueueItems = new ObservableCollection<StepQueueItemViewModel>();
        }

        public virtual StepQueueItemViewModel CreateNewStep([NotNull] IStepQueueItemContentViewModel content)
        {
            // Builds an item without an edit callback, so its IsEditable is false.
            var stepQueueItem = new StepQueueItemViewModel(content, this, IsGxPMode, IsGxPPublished);
            StepQueueItems.Add(stepQueueItem);
            return stepQueueItem;
        }

        public virtual void CreateNewChildStep([NotNull] IStepQueueItemContentViewModel newChildContentViewModel, [NotNull] StepQueueItemViewModel parent)
        {
            var newChild = new StepQueueItemViewModel(newChildContentViewModel, this, IsGxPMode, IsGxPPublished);
            AddChildStep(newChild, parent);
        }

        /// <summary>
        /// Static, so it raises no Children notification; a child that is already present is not
        /// added twice.
        /// </summary>
        public static void AddChildStep(StepQueueItemViewModel child, StepQueueItemViewModel parent)
        {
            if (!parent.Children.Contains(child))
            {
                parent.Children.Add(child);
            }
        }

        public void StepSelected(StepQueueItemViewModel selectedStep)
        {
            // Calls for deselection are ignored, so only the step that became selected drives the
            // cascade.
            if (selectedStep.IsSelected)
            {
                DeselectAllOtherSteps(selectedStep);

                // The content is published before SelectedItem is raised, so listeners that react
                // to the notification see the new content.
                _callback.SelectedStepContent = selectedStep.Content;

                //Update app toolbars
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public int IndexOfQueueItem(StepQueueItemViewModel stepViewModel)
        {
            return StepQueueItems.IndexOf(stepViewModel);
        }

        public StepQueueItemViewModel GetStepQueueItemForContent(IStepQueueItemContentViewModel content)
        {
            // Content is matched by reference, and a match at the top level wins over a match
            // among children; null means no match at either level.
            var found = StepQueueItems.FirstOrDefault(stepQueueItemViewModel => stepQueueItemViewModel.Content == content);
            if (found != null)
            {
                return found;
            }

            foreach (var stepQueueItemViewModel in StepQueueItems)
            {
                found = stepQueueItemViewModel.Children.FirstOrDefault(step => step.Content == content);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        public List<StepQueueItemViewModel> GetAllStepsAndChildren()
        {
            // Lists each parent followed by its direct children: A with children a1 and a2, then
            // B, gives A, a1, a2, B.
            var stepList = new List<StepQueueItemViewModel>();
            foreach (var stepViewModel in StepQueueItems)
            {
                stepList.Add(stepViewModel);
                stepList.AddRange(stepViewModel.Children);
            }

            return stepList;
        }

        private void DeselectAllOtherSteps(StepQueueItemViewModel assayStep)
        {
            foreach (var stepQueueItemViewModel in StepQueueItems)
            {
                // Children are cleared for every top-level step, so selecting a child of A also
                // deselects any selected child of B as well as A itself.
                stepQueueItemViewModel.DeselectAllOtherChildren(assayStep);

                if (stepQueueItemViewModel != assayStep)
                {
                    stepQueueItemViewModel.IsSelected = false;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (_isDisposed)
                return;

            if (disposing && StepQueueItems != null)
            {
                foreach (var stepViewModel in StepQueueItems)
                {
                    stepViewModel.Dispose();
                }
                // Setting the list to null makes the helpers that read StepQueueItems unusable
                // after disposal.
                StepQueueItems = null;
            }

            _isDisposed = true;
        }
    }
}
