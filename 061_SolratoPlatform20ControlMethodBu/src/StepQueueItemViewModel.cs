/*
 * Represents one step in a step queue, either at the top level or as a child of another step, and
 * forwards most of its displayed data to a content view model. Selection changes go to the owning
 * queue through the selection callback, which keeps a single step selected across the queue.
 * Remove, copy and child-move requests go through a separate edit callback that only the editable
 * constructor sets. In return the item registers itself on its content so that name, comment and
 * repetition changes come back as property notifications. Dispose tears down the children first
 * and then the content.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class StepQueueItemViewModel : PropertyChangedNotifier, IDisposable, IItemsControlDragAndDropViewModel, IItemsControlDropTargetViewModel, IStepItemContentViewModelCallback
    {
        #region fields
        /// <summary>
        /// Only the editable constructor sets this; it stays null for items built with the other
        /// public constructor, so the remove, copy, move and drop-target members depend on the item
        /// having been created as editable.
        /// </summary>
        private readonly IStepQueueItemEditableViewModelCallback _editCallback;
        /// <summary>
        /// The owning queue; it receives StepSelected on every change of IsSelected, both to true
        /// and to false.
        /// </summary>
        private readonly IStepQueueItemViewModelCallback _callback;
        private readonly bool _isGxPMode;
        private bool _isSelected;
        private bool _isDisposed;

        private ICommand _removeStepCommand;
        private ICommand _copyStepCommand;
        #endregion fields

        #region properties
        public ObservableCollection<StepQueueItemViewModel> Children { get; set; }
        public IStepQueueItemContentViewModel Content { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Notifications and callbacks run only on an actual change, so setting the same
                // value again causes no deselection cascade.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                    RaisePropertyChanged(() => HasErrors); // Update this when the step's show validation changes
                    // The queue acts only when the value is true, so deselecting a step in its
                    // loop does not start a new round of deselection.
                    _callback.StepSelected(this);
                    if (value)
                    {
                        // The content is told only after the queue has deselected the other steps,
                        // and only when the step becomes selected.
                        Content.StepItemSelected(this);
                    }
                }
            }
        }

        public void UpdateUsedFlowCells()
        {
            // The null check covers items whose content was disposed and cleared.
            Content?.UpdateUsedFlowCells();
        }

        public string Name
        {
            get { return Content.Name; }
            set { Content.Name = value; }
        }

        public string Comment1 => Content.Comment1;

        public string Comment2 => Content.Comment2;

        public bool IsGxPPublished { get; }

        /// <summary>
        /// For example, in GxP mode on a non-editable, unpublished step whose content is unlocked,
        /// this is true and unlocking is false. All three GxP flags need IsEditable to be false, so
        /// items built by the editable constructor never show any of them.
        /// </summary>
        public bool IsGxPLockingAvailable => !Content.IsGxPLocked && !IsEditable && _isGxPMode && !IsGxPPublished;

        public bool IsGxPUnlockingAvailable => Content.IsGxPLocked && !IsEditable && _isGxPMode && !IsGxPPublished;

        /// <summary>
        /// Unlike the two flags above, this needs the method to be published, so on a locked step
        /// it is true exactly when locking and unlocking are both unavailable.
        /// </summary>
        public bool IsGxPLockedForUser => Content.IsGxPLocked && !IsEditable && _isGxPMode && IsGxPPublished;

        public ICommand RemoveStepCommand
        {
            // The command is created on first read and reused; it calls back into the edit
            // callback with this item.
            get { return _removeStepCommand ?? (_removeStepCommand = new DelegateCommand(() => _editCallback.OnRemoveStepCommand(this))); }
        }

        public ICommand CopyStepCommand
        {
            get { return _copyStepCommand ?? (_copyStepCommand = new DelegateCommand(() => _editCallback.CopyStep(this))); }
        }

        public ICommand LockAssayStepCommand { get; }

        public ICommand UnlockAssayStepCommand { get; }

        /// <summary>
        /// Only the lock and unlock availability flags are raised; IsGxPLockedForUser is not
        /// refreshed here.
        /// </summary>
        private void UnlockAssayStep()
        {
            Content.IsGxPLocked = false;
            
            RaisePropertyChanged(() => IsGxPLockingAvailable);
            RaisePropertyChanged(() => IsGxPUnlockingAvailable);
        }

        private void LockAssayStep()
        {
            Content.IsGxPLocked = true;
            RaisePropertyChanged(() => IsGxPLockingAvailable);
            RaisePropertyChanged(() => IsGxPUnlockingAvailable);
        }


        /// <summary>
        /// Reads the content each time and is refreshed when selection changes or
        /// TriggerHasErrorUpdate is called.
        /// </summary>
        public bool HasErrors => Content.HasErrors;

        public string RepetitionDescription => Content.Description;

        public bool IsEditable { get; }

        public bool HasSelectedSubStep
        {
            get
            {
                // The null check covers a disposed item, whose Children are set to null.
                return Children != null && Children.Any(stepQueueItemViewModel => stepQueueItemViewModel.IsSelected);
            }
        }

        public bool IsTemperatureStep => Content.IsTemperatureStep;

        #endregion properties

        #region constructor
        /// <summary>
        /// Shared setup for both public constructors; it does not register with the content, so
        /// both public constructors do that after it runs.
        /// </summary>
        private StepQueueItemViewModel(IStepQueueItemContentViewModel contentViewModel, IStepQueueItemViewModelCallback callback, bool isEditable, bool isGxPMode, bool isGxPPublished)
        {
            _callback = callback;
            _isGxPMode = isGxPMode;
            Children = new ObservableCollection<StepQueueItemViewModel>();
            Content = contentViewModel;
            IsEditable = isEditable;
            IsGxPPublished = isGxPPublished;

            LockAssayStepCommand = new DelegateCommand(LockAssayStep);
            UnlockAssayStepCommand = new DelegateCommand(UnlockAssayStep);
        }

        public StepQueueItemViewModel(IStepQueueItemContentViewModel contentViewModel, IStepQueueItemViewModelCallback callback, bool isGxPMode, bool isGxPPublished)
            : this(contentViewModel, callback, false, isGxPMode, isGxPPublished)
        {
            // Registering with the content lets it report name, comment and repetition changes
            // back through the callback methods below.
            Content.StepContentItemViewModelCallback = this;
        }

        public StepQueueItemViewModel(IStepQueueItemContentViewModel contentViewModel, IStepQueueItemViewModelCallback callback, IStepQueueItemEditableViewModelCallback editCallback, bool isGxPMode, bool isGxPPublished)
            : this(contentViewModel, callback, true, isGxPMode, isGxPPublished)
        {
            _editCallback = editCallback;
            Content.StepContentItemViewModelCallback = this;
        }
        #endregion constructor

        #region implemented interfaces
        public void Move(int fromIndex, int toIndex, object draggedValue)
        {
            // Reorders the children, reports the original indices to the edit callback, then
            // selects the child now at toIndex, which is the dragged one.
            Children.Move(fromIndex, toIndex);
            _editCallback.ChildStepMoved(fromIndex, toIndex, this);
            Children[toIndex].IsSelected = true;
        }
        public bool IsValidDropTarget(object dragViewModel)
        {
            var dragStepQueueItemViewModel = dragViewModel as StepQueueItemViewModel;
            // Rejects anything that is not a step, and dropping a step onto itself.
            if (dragStepQueueItemViewModel == null || dragStepQueueItemViewModel == this) { return false; }
            // A top-level target accepts any step; a child target accepts only a step under the
            // same parent. For example, child a2 of A accepts a1 but not a child of B.
            return !_editCallback.IsChildStep(this) || _editCallback.HasSameParent(this, dragStepQueueItemViewModel);
        }
        #endregion implemented interfaces

        #region methods
        internal void RemoveChild(StepQueueItemViewModel child)
        {
            // Adding or removing a child that is, or is not, already there changes nothing and
            // raises no notification.
            if (!Children.Contains(child))
                return;

            Children.Remove(child);

            RaisePropertyChanged(() => Children);
        }

        /// <summary>
        /// Adds this step as the last child of the given parent step.
        /// </summary>
        internal void AddChildStep(StepQueueItemViewModel parent)
        {
            if (parent.Children.Contains(this))
                return;

            parent.Children.Add(this);
            // The notification is raised on the parent, because it is the parent's Children that
            // changed.
            parent.RaisePropertyChanged(() => parent.Children);
        }

        #endregion methods

        #region IStepItemContentViewModelCallback implementation

        public void NameChanged()
        {
            RaisePropertyChanged(() => Name);
        }

        public void CommentsChanged()
        { 
            RaisePropertyChanged(() => Comment1);
            RaisePropertyChanged(() => Comment2);
        }

        public void RepetitionChanged()
        {
            RaisePropertyChanged(() => RepetitionDescription);
        }

        public void DeselectAllOtherChildren(StepQueueItemViewModel selectedStep)
        {
            // Each deselection runs the IsSelected setter and so calls StepSelected with a false
            // value, which the queue ignores.
            foreach (var stepQueueItemViewModel in Children)
            {
                if (stepQueueItemViewModel != selectedStep)
                {
                    stepQueueItemViewModel.IsSelected = false;
                }
            }
        }

        internal void TriggerHasErrorUpdate()
        {
            // Lets the owner refresh the error indicator when the content's errors change without
            // a selection change.
            base.RaisePropertyChanged(() => HasErrors);
        }
        #endregion IStepItemContentViewModelCallback implementation

        #region IDisposable implementation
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

            if (disposing)
            {
                // Dispose the child StepQueueItemViewModels
                if (Children != null)
                {
                    // Children are disposed before the list is cleared, so each child disposes its
                    // own children and content in turn.
                    foreach (var childStep in Children)
                    {
                        childStep.Dispose();
                    }
                    Children = null;
                }

                // Dispose the step viewmodel in Content
                if (Content != null)
                {
                    Content.Dispose();
                    // After this, properties that read Content, such as Name or HasErrors, can no
                    // longer be used.
                    Content = null;
                }

            }
            _isDisposed = true;
        }
        #endregion
    }
}
