/*
 * Base view model for one command in an interactive run, moving it between an editable state and a
 * ready-to-start state. The constructor registers the instance with the model's validation router
 * for its own command id, creates the property-change backed flags, and builds a flow path view
 * model when a provider is given. Revalidate enables the ready-to-start button only while the
 * model reports no validation errors. SetReadyToStart and the edit command move the state in
 * opposite directions and report to the run callback, and SetCommandStarted then hides the edit
 * button for good. A read-only command goes straight to ready and started.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public abstract class InteractiveRunCommandViewModel : PropertyChangedNotifier, IFlowPathCommandViewModelCallback,
        IInteractiveRunCommandForm, IWarningStatusProvider, IRevalidator
    {
        private readonly IFlowPathCommandViewModelCallback _flowPathCommandViewModelCallback;
        private readonly IInteractiveRunCommandViewModelCallback _interactiveRunCommandCallback;
        private readonly InteractiveRunCommandModel _interactiveRunCommandModel;
        /// <summary>
        /// Drives both IsEditButtonVisible and HasWarnings; false means the command is still being
        /// edited.
        /// </summary>
        private readonly PropertyChangeProperty<bool> _isReadyToStart;
        /// <summary>
        /// Set only by SetCommandStarted and never cleared here, so once a command has started its
        /// edit button stays hidden.
        /// </summary>
        private bool _isStarted;

        private readonly PropertyChangeProperty<bool> _isParameterInputEnabled;

        private readonly PropertyChangeProperty<bool> _isOneChannelParameterVisible;

        private readonly PropertyChangeProperty<bool> _isMultiChannelParameterVisible;

        private readonly PropertyChangeProperty<HotelPositionViewModel> _hotelPositionViewModel;

        private readonly PropertyChangeProperty<bool> _isReadyToStartButtonEnabled;

        public Guid BaseCommandId { get; }

        public ICommand CloseCommand { get; }

        public ICommand ReadyToStartCommand { get; }

        public ICommand EditCommand { get; }

        protected InteractiveRunCommandModel CommandModel => _interactiveRunCommandModel;

        public bool IsReadyToStart
        {
            get => _isReadyToStart.Value;
            set => _isReadyToStart.Value = value;
        }

        public bool IsParameterInputEnabled
        {
            get => _isParameterInputEnabled.Value;
            // Every assignment, even one with an unchanged value, also pushes the value into the
            // hotel position and comment editors.
            set
            {
                _isParameterInputEnabled.Value = value;
                ParameterInputEnabledChanged(value);
            }
        }

        public bool IsOneChannelParameterVisible
        {
            // Read from the model's channel count on each call: one channel shows the
            // single-channel input, two or more show the multi-channel input, and zero channels
            // show neither.
            get => _interactiveRunCommandModel.Channels.Count() == 1;
            set => _isOneChannelParameterVisible.Value = value;
        }

        public bool IsMultiChannelParameterVisible
        {
            get => _interactiveRunCommandModel.Channels.Count() > 1;
            set => _isMultiChannelParameterVisible.Value = value;
        }

        public HotelPositionViewModel HotelPositionViewModel
        {
            get => _hotelPositionViewModel.Value;
            set => _hotelPositionViewModel.Value = value;
        }

        private void ParameterInputEnabledChanged(bool newValue)
        {
            // Either sub view model can be null, so each one is checked before it is toggled.
            if (HotelPositionViewModel != null)
            {
                HotelPositionViewModel.IsEnabled = newValue;
            }

            if (CommandCommentViewModel != null)
            {
                CommandCommentViewModel.IsEditCommentEnabled = newValue;
            }
        }

        public bool IsReadyToStartButtonEnabled
        {
            get => _isReadyToStartButtonEnabled.Value;
            set => _isReadyToStartButtonEnabled.Value = value;
        }

        /// <summary>
        /// Computed, so code that changes _isReadyToStart or _isStarted raises its change by hand;
        /// for example, ready with not started shows the button, and SetCommandStarted then hides
        /// it.
        /// </summary>
        public bool IsEditButtonVisible => _isReadyToStart.Value && _isStarted == false;

        /// <summary>
        /// Any command not yet marked ready counts as having warnings, whatever its validation
        /// errors are.
        /// </summary>
        public bool HasWarnings => _isReadyToStart.Value == false;

        public FlowPathCommandViewModel FlowPathViewModel { get; }

        /// <summary>
        /// Eject tray commands have no settings form; InteractiveRunViewModel uses this to decide
        /// whether selecting a command opens the settings panel.
        /// </summary>
        public bool HasCommandForm => this.CommandModel.CommandType != CommandType.EjectTray;

        public ICommandCommentViewModel CommandCommentViewModel { get; }

        protected InteractiveRunCommandViewModel(WellColor color, LockState lockState,
            FlowPathProvider flowPathProvider, IFlowPathModel flowPath,
            InteractiveRunCommandModel interactiveRunCommandModel,
            IFlowPathCommandViewModelCallback flowPathCommandViewModelCallback,
            IInteractiveRunCommandViewModelCallback interactiveRunCommandCallback,
            ICommandCommentViewModel commandCommentViewModel, bool isReadOnly)
        {
            CommandCommentViewModel = commandCommentViewModel;
            _interactiveRunCommandModel = interactiveRunCommandModel;
            // Validation results are routed here only for keys belonging to this command;
            // BaseCommandId is still unset at this point, but the lambda reads it when it runs,
            // after the BaseCommandId assignment further down this constructor.
            interactiveRunCommandModel.ValidationRouter.Register(key => key.Command == BaseCommandId, this);
            // Initial state: not ready, ready button disabled until Revalidate runs, and parameter
            // input enabled.
            _isReadyToStart = CreateProperty(false, nameof(IsReadyToStart));
            _isReadyToStartButtonEnabled = CreateProperty(false, nameof(IsReadyToStartButtonEnabled));
            _isParameterInputEnabled = CreateProperty(true, nameof(IsParameterInputEnabled));
            _isOneChannelParameterVisible = CreateProperty(true, nameof(IsOneChannelParameterVisible));
            _isMultiChannelParameterVisible = CreateProperty(true, nameof(IsMultiChannelParameterVisible));
            _hotelPositionViewModel = CreateProperty((HotelPositionViewModel)null, nameof(HotelPositionViewModel));
            _flowPathCommandViewModelCallback = flowPathCommandViewModelCallback;
            _interactiveRunCommandCallback = interactiveRunCommandCallback;
            BaseCommandId = _interactiveRunCommandModel.CommandUniqueId;
            CloseCommand = new DelegateCommand(CloseSettings);
            ReadyToStartCommand = new DelegateCommand(SetReadyToStart);
            EditCommand = new DelegateCommand(SetEdit);
            // Without a flow path provider FlowPathViewModel stays null, and the factory passes
            // that null on to the tie command.
            if (flowPathProvider != null)
            {
                FlowPathViewModel = new FlowPathCommandViewModel(flowPathProvider, flowPath, lockState, this);
                FlowPathViewModel.RefreshCommandColor(color);
                FlowPathViewModel.CreateFlowPathModels();
            }

            // A read-only command is marked ready and started at once, so input is locked and the
            // edit button never shows.
            if (isReadOnly)
            {
                SetReadOnlyState();
            }
        }

        public void SetCommandStarted()
        {
            _isStarted = true;
            // IsEditButtonVisible has no backing property, so its change is raised explicitly.
            RaisePropertyChanged(nameof(IsEditButtonVisible));
        }

        private void CloseSettings()
        {
            _interactiveRunCommandCallback.CloseSettings();
        }

        /// <summary>
        /// Locks parameter input before notifying the run callback; it does not check validation
        /// itself, because the ready button's enabled state from Revalidate already guards it.
        /// </summary>
        public void SetReadyToStart()
        {
            IsReadyToStart = true;
            IsParameterInputEnabled = false;
            RaisePropertyChanged(nameof(IsEditButtonVisible));
            _interactiveRunCommandCallback.SetReadyToStart();
        }

        private void SetEdit()
        {
            // The callback is told first, then the local flags return to edit mode.
            _interactiveRunCommandCallback.SetEdit();
            SetPropertiedForEditMode();
        }

        /// <summary>
        /// Reverse of SetReadyToStart without the callback, so the run can put a command back into
        /// editing directly.
        /// </summary>
        public void SetPropertiedForEditMode()
        {
            IsReadyToStart = false;
            IsParameterInputEnabled = true;
            RaisePropertyChanged(nameof(IsEditButtonVisible));
            
            if (HotelPositionViewModel != null)
            {
                HotelPositionViewModel.IsEnabled = true;
            }
        }

        public void FlowPathChanged(object sender)
        {
            _flowPathCommandViewModelCallback.FlowPathChanged(sender);
        }

        public virtual void Revalidate()
        {
            // Registered with the validation router in the constructor and also called once by the
            // factory after creation; a single error from the model keeps the ready button
            // disabled.
            IsReadyToStartButtonEnabled = HasAnyParameterError() == false;
        }

        private void SetReadOnlyState()
        {
            IsReadyToStart = true;
            IsParameterInputEnabled = false;
            SetCommandStarted();
        }

        private bool HasAnyParameterError()
        {
            return _interactiveRunCommandModel.GetValidationErrors().Any();
        }
    }
}
