using System;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    /// <summary>
    /// Base for tool windows of an evaluation item; lock state is read from the GxP feature passed
    /// in at construction.
    /// </summary>
    public abstract class EvaluationToolViewModelBase : ValidatingViewModel
    {
        public string Name { get; }

        private ICommand _closeCommand;

        /// <summary>
        /// Is raised when the View is requested to be closed
        /// </summary>
        public event EventHandler CloseRequested;

        /// <summary>
        /// The item is readonly when locked (e.g. Dashboard does not allow any modifications)
        /// </summary>
        public bool IsLocked => GxPFeature.IsLocked;

        /// <summary>
        /// Only tool windows should be lockable (e.g. graph windows are not even if they follow)
        /// </summary>
        public bool IsLockable => GxPFeature.IsLockable;

        /// <summary>
        /// Read on every IsLocked and IsLockable access, so it must not be null.
        /// </summary>
        protected IGxPFeature GxPFeature { get; }

        private bool _isActive;

        private IEvaluationToolActiveChangedCallback _activeChangeCallback;

        /// <summary>
        /// Gets a value indicating whether this instance has changes.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has changes; otherwise, <c>false</c>.
        /// </value>
        public virtual bool HasChanges => false;

        /// <summary>
        /// Defaults to HasChanges; derived tools can override it to report what is still
        /// uncommitted after a commit attempt.
        /// </summary>
        public virtual bool HasChangesAfterTryingToCommitChanges => HasChanges;

        #region Command Buttons

        /// <summary>
        /// Gets the close command.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public virtual ICommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(OnCloseRequested));

        /// <summary>
        /// Shows the last active EM Tool of the item
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // The guard keeps the callback and the change notification from firing when the
                // value is set again unchanged.
                if (_isActive == value)
                {
                    return;
                }

                _isActive = value;
                // The callback runs before the property notification and OnIsActiveChanged, so the
                // owner sees the new active tool first.
                _activeChangeCallback?.IsActiveChanged(this);
                RaisePropertyChanged(() => IsActive);
                OnIsActiveChanged();
            }
        }

        public EvaluationItemType EvaluationItemType { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationToolViewModelBase" /> class.
        /// </summary>
        protected EvaluationToolViewModelBase(string name, EvaluationItemType evaluationItemType, IGxPFeature gxPFeature)
        {
            EvaluationItemType = evaluationItemType;
            Name = name;
            GxPFeature = gxPFeature;
        }

        #endregion

        /// <summary>
        /// Replaces any earlier callback; passing null stops the notifications.
        /// </summary>
        public void SetActiveChangedCallback(IEvaluationToolActiveChangedCallback activeChangeCallback)
        {
            _activeChangeCallback = activeChangeCallback;
        }

        /// <summary>
        /// Request the Item to close the EM Tool
        /// </summary>
        protected void OnCloseRequested()
        {
            // Sender is this tool and the event args are null.
            CloseRequested?.Invoke(this, null);
        }

        protected virtual void OnIsActiveChanged()
        {
        }

        /// <summary>
        /// This method should be overridden by derived classes only if they have changes that should be discarded when closing
        /// the tool.
        /// </summary>
        public virtual void CloseAndDiscardEdits()
        {
            OnCloseRequested();
        }
    }
}
