/*
 * Backs the view of a flow path's command list. The commands are read live from a provider, the
 * addable command types are fixed at construction, and a drag reorder is first approved by the
 * callback before the provider moves anything. Derived classes add flow-cell flags that they read
 * from the same callback, and they re-announce those flags through RefreshFlowPathUsage. Drag and
 * drop is disabled while the path is GxP-published or dragging is switched off. Disabling the add
 * button fills in a tooltip that explains why.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;

namespace Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels
{
    public abstract class FlowPathViewModel : PropertyChangedNotifier, IItemsControlDragAndDropViewModel
    {
        /// <summary>
        /// Commands reads TieCommands from this provider on every get, so the list is shared with
        /// the provider rather than held here.
        /// </summary>
        private readonly ITieCommandsProvider _commandProvider;
        protected readonly IFlowPathViewModelCallback Callback;
        private bool _isAddCommandVisible;
        private bool _isAddCommandEnabled;
        private string _AddCommandTooltip;
        /// <summary>
        /// Set to true at the end of construction. The first IsAddCommandEnabled change clears it
        /// without touching the tooltip.
        /// </summary>
        private bool _isDuringObjectSetup;
        private TieCommand _selectedCommand;
        private bool _isDragDropAllowed = true;
        /// <summary>
        /// Derived classes raise change notifications for their per-flow-cell flags here.
        /// </summary>
        public abstract void RefreshFlowPathUsage();

        protected FlowPathViewModel(IList<CommandTypeViewModel> availableCommandTypes, ITieCommandsProvider commandProvider, bool isAddCommandVisible, bool isGxPMode, bool isGxPPublished, IFlowPathViewModelCallback callback)
        {
            AvailableCommandTypes = availableCommandTypes;
            IsAddCommandVisible = isAddCommandVisible;
            _isAddCommandEnabled = true;
            IsGxPMode = isGxPMode;
            IsGxPPublished = isGxPPublished;
            _commandProvider = commandProvider;
            Callback = callback;

            _isDuringObjectSetup = true;
        }

        /// <summary>
        /// Each command refreshes its own flow-path indicators first; then Commands is announced so
        /// that bindings re-read the list.
        /// </summary>
        public void RefreshCommands()
        {
            foreach (var command in this.Commands)
            {
                command.Command.RefreshFlowPaths();
            }
            RaisePropertyChanged(() => Commands);
        }

        public ObservableCollection<TieCommand> Commands
        {
            get
            {
                return _commandProvider.TieCommands;
            }
        }

        public TieCommand SelectedCommand
        {
            get
            {
                return _selectedCommand;
            }

            set
            {
                // There is no equality check, so assigning the same command again still raises
                // PropertyChanged.
                _selectedCommand = value;
                RaisePropertyChanged(() => SelectedCommand);
            }
        }

        public void SetSelectedCommand(ITieCommand tieCommand)
        {
            // Matches wrappers by the reference of the wrapped command. If no wrapper holds
            // tieCommand, SelectedCommand becomes null.
            SelectedCommand = Commands.FirstOrDefault(command => command.Command == tieCommand);
        }

        public bool IsGxPMode { get; }
        public bool IsGxPPublished { get; }

        public bool IsDragDropAllowed
        {
            get
            {
                return _isDragDropAllowed;
            }

            set
            {
                _isDragDropAllowed = value;
                // Only IsDragDropDisabled is announced; no notification is raised under the name
                // IsDragDropAllowed.
                RaisePropertyChanged(nameof(IsDragDropDisabled));
            }
        }

        /// <summary>
        /// For example, IsGxPPublished false with IsDragDropAllowed false gives true, and
        /// IsGxPPublished true gives true whatever IsDragDropAllowed is.
        /// </summary>
        public bool IsDragDropDisabled => IsGxPPublished || !IsDragDropAllowed;

        public bool IsAddCommandVisible
        {
            get
            {
                return _isAddCommandVisible;
            }

            set
            {
                if (_isAddCommandVisible == value)
                {
                    return;
                }

                _isAddCommandVisible = value;
                RaisePropertyChanged(() => IsAddCommandVisible);
            }
        }

        public bool IsAddCommandEnabled
        {
            get
            {
                return _isAddCommandEnabled;
            }
            set
            {
                if (_isAddCommandEnabled == value)
                {
                    return;
                }

                _isAddCommandEnabled = value;
                // The tooltip is updated before the enable change is announced, so a listener
                // reacting to IsAddCommandEnabled already sees the new tooltip.
                ShowToolTipOnDisable();
                RaisePropertyChanged(() => IsAddCommandEnabled);
            }
        }

        public string AddCommandToolTip
        {
            get
            {
                return _AddCommandTooltip;
            }
            set
            {
                if (_AddCommandTooltip == value)
                {
                    return;
                }

                _AddCommandTooltip = value;
                RaisePropertyChanged(() => AddCommandToolTip);
            }
        }

        public IList<CommandTypeViewModel> AvailableCommandTypes { get; }

        public void Move(int fromIndex, int toIndex, object draggedValue)
        {
            // The callback decides first. The provider's list is moved only when the callback
            // returns true.
            var moved = Callback.CommandMoved(fromIndex, toIndex);

            if (moved)
            {
                _commandProvider.MoveCommand(fromIndex, toIndex);
                // After the move, the dragged command sits at toIndex and is selected there. For
                // example, moving from 0 to 2 selects Commands[2].
                Commands[toIndex].Command.IsSelected = true;
                return;
            }

            // When the move is refused, the command stays at fromIndex and is selected there
            // again.
            Commands[fromIndex].Command.IsSelected = true;
        }

        /// <summary>
        /// After construction, the first change (for example to false) leaves the tooltip as it
        /// was. A later change to true sets it to null, and a further change to false sets the
        /// limit message.
        /// </summary>
        private void ShowToolTipOnDisable()
        {
            if (!_isDuringObjectSetup)
            {
                if (!_isAddCommandEnabled)
                {
                    AddCommandToolTip = "Maximal number of commands for one cycle has been used";
                }
                else
                {
                    AddCommandToolTip = null;
                }
            }

            _isDuringObjectSetup = false;
        }
    }
}
