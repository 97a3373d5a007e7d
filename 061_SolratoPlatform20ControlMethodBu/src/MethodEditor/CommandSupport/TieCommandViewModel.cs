/*
 * View model for one command in the method editor, exposing its name, type, lock state, selection,
 * layout, run state and error status to bindings. Observable state lives in PropertyChangeProperty
 * wrappers made by one PropertyChangedModule, which also owns the PropertyChanged event this class
 * forwards. Error and warning status is computed on every read from the injected error info and
 * warning provider, so a change there reaches bindings only after TriggerHasErrorUpdate is called.
 * Selection changes go to the selection synchronizer, and remove and copy are handed to the
 * copy/remove callback. A read-only flag given at construction turns off remove, copy, moving and
 * comment editing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.Commands;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
    public sealed class TieCommandViewModel : ITieCommand
    {
        /// <summary>
        /// This is created in the constructor before any property wrapper, because every wrapper
        /// comes from it.
        /// </summary>
        private readonly PropertyChangedModule _propertyChanger;
        private readonly IReadOnlyParameter<string> _commandTypeNameParameter;
        private readonly ICommandFlowPathIndicatorViewModelsProvider _commandFlowPathIndicatorViewModelsProvider;
        private readonly ICopyRemoveCallback _copyRemoveCallback;

        private readonly PropertyChangeProperty<bool> _isSelectedProperty;
        private readonly PropertyChangeProperty<int> _rowSpanProperty;
        private readonly PropertyChangeProperty<string> _cornerRadiusProperty;
        private readonly PropertyChangeProperty<int> _opacityProperty;
        private readonly PropertyChangeProperty<bool> _isRemoveAvailableProperty;
        private readonly PropertyChangeProperty<bool> _isCopyAvailableProperty;
        private readonly PropertyChangeProperty<string> _stateProperty;
        private readonly PropertyChangeProperty<double> _progressProperty;
        private readonly PropertyChangeProperty<bool> _isStartedProperty;
        private readonly IParameterErrorInfo _errors;

        private readonly ICommandSelectionSynchronizer _commandSelectionSynchronizer;
        private readonly IWarningStatusProvider _warningStatusProvider;

        /// <summary>
        /// Handlers are attached to the module itself, so the notifications it raises for the
        /// wrappers reach subscribers of this object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _propertyChanger.PropertyChanged += value;
            remove => _propertyChanger.PropertyChanged -= value;
        }

        public IReadOnlyParameterViewModel NameViewModel { get; }

        public string TypeName => _commandTypeNameParameter.Get();

        public bool IsSelected
        {
            get => _isSelectedProperty.Value;
            set
            {
                // Setting the same value does nothing: there is no notification, no error refresh
                // and no call to the synchronizer.
                if (_isSelectedProperty.Value == value) return;

                // The value is stored before the synchronizer is told, so the synchronizer sees
                // the new selection state when it gets this command.
                _isSelectedProperty.Value = value;
                TriggerHasErrorUpdate();
                _commandSelectionSynchronizer.CommandSelectedChanged(this);
            }
        }

        public int RowSpan
        {
            get => _rowSpanProperty.Value;
            set => _rowSpanProperty.Value = value;
        }

        public string CornerRadius
        {
            get => _cornerRadiusProperty.Value;
            set => _cornerRadiusProperty.Value = value;
        }

        public int Opacity
        {
            get => _opacityProperty.Value;
            set => _opacityProperty.Value = value;
        }

        /// <summary>
        /// This is true when there are parameter errors, and also when there are only warnings.
        /// HasWarningsOnly separates the second case.
        /// </summary>
        public bool HasErrors => _errors.HasParameterErrors || _warningStatusProvider.HasWarnings;

        /// <summary>
        /// The three computed properties have no stored value, so this is how bindings learn that
        /// errors or warnings changed. IsSelected also calls it on every real change.
        /// </summary>
        public void TriggerHasErrorUpdate()
        {
            _propertyChanger.RaisePropertyChanged(nameof(HasErrors));
            _propertyChanger.RaisePropertyChanged(nameof(HasErrors));
            _propertyChanger.RaisePropertyChanged(nameof(HasWarningsOnly));
            _propertyChanger.RaisePropertyChanged(nameof(ErrorInformation));
        }

        public bool HasWarningsOnly => !_errors.HasParameterErrors && _warningStatusProvider.HasWarnings;

        /// <summary>
        /// No parameter errors plus a warning gives the 'Ready to start' text. Any parameter error
        /// gives "Command contains errors", with or without warnings. Having neither gives an empty
        /// string.
        /// </summary>
        public string ErrorInformation => HasWarningsOnly ? "Select 'Ready to start' to release the command" : HasErrors ? "Command contains errors" : string.Empty;
        public ICommandCommentViewModel CommandCommentViewModel { get; }

        public bool IsLocked { get; }
        public bool IsLockable { get; }
        public bool IsMovable { get; set; }

        /// <summary>
        /// Without a provider, each read returns a new empty list, so bindings never get null.
        /// </summary>
        public List<CommandFlowPathIndicatorViewModel> CommandFlowPathIndicatorViewModels => _commandFlowPathIndicatorViewModelsProvider?.CommandFlowPathIndicatorViewModels ?? new List<CommandFlowPathIndicatorViewModel>();
        public ICommand RemoveCommand { get; }
        public ICommand CopyCommand { get; }

        public bool IsRemoveAvailable
        {
            get => _isRemoveAvailableProperty.Value;
            set => _isRemoveAvailableProperty.Value = value;
        }

        public bool IsCopyAvailable
        {
            get => _isCopyAvailableProperty.Value;
            set => _isCopyAvailableProperty.Value = value;
        }

        public string State
        {
            get => _stateProperty.Value;
            set => _stateProperty.Value = value;
        }

        public bool IsStarted
        {
            get => _isStartedProperty.Value;
            set => _isStartedProperty.Value = value;
        }

        public double Progress
        {
            get => _progressProperty.Value;
            set => _progressProperty.Value = value;
        }

        /// <summary>
        /// lockingState is read once, and IsLocked and IsLockable keep those values for the life of
        /// the object. IsMovable starts true, and because it is a plain property, changing it
        /// raises no notification.
        /// </summary>
        public TieCommandViewModel(IReadOnlyParameterViewModel commandNameViewModel, IReadOnlyParameter<string> commandTypeNameParameter, LockState lockingState,
            ICommandFlowPathIndicatorViewModelsProvider commandFlowPathIndicatorViewModelsProvider, ICommandCommentViewModel commandCommentViewModel, IParameterErrorInfo errors, ICopyRemoveCallback copyRemoveCallback,
            ICommandSelectionSynchronizer commandSelectionSynchronizer, IWarningStatusProvider warningStatusProvider, bool isReadOnly)
        {
            NameViewModel = commandNameViewModel;
            _commandTypeNameParameter = commandTypeNameParameter;
            IsLocked = lockingState.IsLocked;
            IsLockable = lockingState.IsLockable;
            IsMovable = true;

            _commandFlowPathIndicatorViewModelsProvider = commandFlowPathIndicatorViewModelsProvider;
            _errors = errors;

            _copyRemoveCallback = copyRemoveCallback;

            // This must come before the CreateProperty calls below, which all use it.
            _propertyChanger = new PropertyChangedModule(this);

            // Starting values are: not selected, row span 2, corner radius "5,5,0,0", opacity 1,
            // remove and copy available, empty state, progress 0.0 and not started.
            _isSelectedProperty = _propertyChanger.CreateProperty(false, nameof(IsSelected));
            _rowSpanProperty = _propertyChanger.CreateProperty(2, nameof(RowSpan));
            _cornerRadiusProperty = _propertyChanger.CreateProperty("5,5,0,0", nameof(CornerRadius));
            _opacityProperty = _propertyChanger.CreateProperty(1, nameof(Opacity));
            _isRemoveAvailableProperty = _propertyChanger.CreateProperty(true, nameof(IsRemoveAvailable));
            _isCopyAvailableProperty = _propertyChanger.CreateProperty(true, nameof(IsCopyAvailable));
            _stateProperty = _propertyChanger.CreateProperty(string.Empty, nameof(State));
            _progressProperty = _propertyChanger.CreateProperty(0.0, nameof(Progress));
            _isStartedProperty = _propertyChanger.CreateProperty(false, nameof(IsStarted));

            _commandSelectionSynchronizer = commandSelectionSynchronizer;
            _warningStatusProvider = warningStatusProvider;

            CommandCommentViewModel = commandCommentViewModel;

            RemoveCommand = new DelegateCommand(Remove);
            CopyCommand = new DelegateCommand(Copy);

            // This runs last because it writes the property wrappers and CommandCommentViewModel,
            // which must already be set.
            if (isReadOnly)
            {
                SetReadOnlyState();
            }
        }

        /// <summary>
        /// Asks the name view model to read its value again. This class keeps no copy of the name.
        /// </summary>
        public void RefreshCommandName()
        {
            NameViewModel.UpdateValue();
        }

        /// <summary>
        /// The list is fetched from the provider on every read, so raising the change makes
        /// bindings fetch it again.
        /// </summary>
        public void RefreshFlowPaths()
        {
            _propertyChanger.RaisePropertyChanged(nameof(CommandFlowPathIndicatorViewModels));
        }

        /// <summary>
        /// The callback owner does the actual removal or copy. This view model only passes itself.
        /// </summary>
        private void Remove()
        {
            _copyRemoveCallback.RemoveCommand(this);
        }

        private void Copy()
        {
            _copyRemoveCallback.CopyCommand(this);
        }

        /// <summary>
        /// This goes through the public setters, so the availability wrappers change like any other
        /// update. IsMovable raises no notification, and the comment view model must not be null.
        /// </summary>
        private void SetReadOnlyState()
        {
            IsRemoveAvailable = false;
            IsCopyAvailable = false;
            IsMovable = false;
            CommandCommentViewModel.IsEditCommentEnabled = false;
        }
    }
}
