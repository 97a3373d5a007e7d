/*
 * Presents the control-type choice for an injection together with its GxP lock flags. The actual
 * choice is delegated to a SelectControlTypeViewModel that this class creates and owns. The outer
 * SelectedControlType property reads and writes the inner model's value. It also re-raises the
 * inner model's change notification, so bindings on this class see picks made in the popup. The
 * select command only opens the popup, and the callback is asked whether it may run each time
 * CanExecute is evaluated, so callers invoke Update or
 * SelectControlTypeCommandRaiseCanExecuteChanged when that answer may have changed.
 */
using System.ComponentModel;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class ControlSelectorViewModel : PropertyChangedNotifier
    {
        public MethodRunInjectionControlType SelectedControlType
        {
            get { return SelectControlTypeViewModel.SelectedControlType; }
            set
            {
                // The inner auto-property raises no notification of its own, so this setter raises
                // it, and only when the value actually changes.
                if (SelectControlTypeViewModel.SelectedControlType == value)
                {
                    return;
                }

                SelectControlTypeViewModel.SelectedControlType = value;
                RaisePropertyChanged(() => SelectedControlType);
            }
        }

        private bool _isGxPMarkedForLocking;
        public bool IsGxPMarkedForLocking
        {
            get { return _isGxPMarkedForLocking; }
            set
            {
                if (_isGxPMarkedForLocking == value)
                {
                    return;
                }

                _isGxPMarkedForLocking = value;
                RaisePropertyChanged(() => IsGxPMarkedForLocking);
            }
        }

        private bool _isGxPLocked;
        public bool IsGxPLocked
        {
            get { return _isGxPLocked; }
            set
            {
                if (_isGxPLocked == value)
                {
                    return;
                }

                _isGxPLocked = value;
                RaisePropertyChanged(() => IsGxPLocked);
            }
        }

        private readonly DelegateCommand _selectControlTypeCommand;
        public DelegateCommand SelectControlTypeCommand
        {
            get { return _selectControlTypeCommand; }
        }

        public SelectControlTypeViewModel SelectControlTypeViewModel { get; }

        /// <summary>
        /// Starts with MethodRunInjectionControlType.None selected.
        /// </summary>
        public ControlSelectorViewModel(IControlTypeSelectionCallback callback, LockState lockingState) : this(callback, MethodRunInjectionControlType.None, lockingState)
        {
        }

        public ControlSelectorViewModel(IControlTypeSelectionCallback callback, MethodRunInjectionControlType selectedControlType, LockState lockingState)
        {
            // The lock flags are read from the LockState once here; nothing in this class reads it
            // again later.
            IsGxPMarkedForLocking = lockingState.IsLockable;
            IsGxPLocked = lockingState.IsLocked;


            // Both lambdas read SelectControlTypeViewModel only when invoked, so creating the
            // command before that property is assigned works as long as nothing evaluates the
            // command during construction.
            _selectControlTypeCommand = new DelegateCommand(() =>
            {
                SelectControlTypeViewModel.IsOpen = true;
            }, 
            ()=> callback.SelectionAllowed(SelectControlTypeViewModel));

            SelectControlTypeViewModel = new SelectControlTypeViewModel(callback, selectedControlType);
            SelectControlTypeViewModel.PropertyChanged += SelectControlTypeViewModelOnPropertyChanged;
        }

        private void SelectControlTypeViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Matching is by name only: the inner model raises SelectedControlType after a pick
            // from its list, and nameof here yields the same string.
            if (propertyChangedEventArgs.PropertyName == nameof(SelectedControlType))
            {
                RaisePropertyChanged(() => SelectedControlType);
            }
        }

        public void Update(MethodRunInjectionControlType selectedControlType)
        {
            // CanExecute is refreshed first. The inner value is then written directly, which
            // raises nothing, so the explicit notification below is what updates bindings, and it
            // is raised even when the value is unchanged.
            this.SelectControlTypeCommand.RaiseCanExecuteChanged();

            SelectControlTypeViewModel.SelectedControlType = selectedControlType;
            RaisePropertyChanged(() => SelectedControlType);
        }

        public void SelectControlTypeCommandRaiseCanExecuteChanged()
        {
            _selectControlTypeCommand.RaiseCanExecuteChanged();
        }
    }
}
