/*
 * Edits the control-type half of a SolutionAndControl parameter. The command opens a popup of
 * ControlTypeViewModels, and picking one raises its event. That event is handled here by setting
 * SelectedControlType and closing the popup. Setting SelectedControlType keeps the current
 * solution, tells the IControlsHandler about the new pair, then stores the pair in the parameter.
 * The command can run only while the parameter's solution is valid, and Update and Refresh make
 * the view re-query that.
 */
using System;
using System.Windows.Input;

using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public class ControlSelectorViewModel : PropertyChangedNotifier, IVisibilityControl, IRevalidator, IRefreshable
    {
        public MethodRunInjectionControlType SelectedControlType
        {
            get => Parameter.Get().ControlType;

            set
            {
                // The current solution is kept and only the control type changes. With solution S
                // and Positive stored, setting Negative yields the pair (S, Negative).
                var solutionAndControl = new SolutionAndControl(Parameter.Get().Solution, value);

                // The handler is told before the parameter is written, so during the call the
                // parameter still holds the old pair.
                ControlsHandler.ChangeControl(solutionAndControl.Solution, solutionAndControl.ControlType);

                Parameter.Set(solutionAndControl);

                // Raised even when the value did not change.
                RaisePropertyChanged(() => SelectedControlType);
               
            }
        }

        /// <summary>
        /// An identifier "X" gives "X__Control", and the popup then gets "X__Control_Popup".
        /// </summary>
        public string AutomationId => Parameter.Key.Identifier + "__Control";

        public bool IsGxPMarkedForLocking
        {
            get => _isGxPMarkedForLocking.Value;
            set => _isGxPMarkedForLocking.Value = value;
        }

        public bool IsGxPLocked
        {
            get => _isGxPLocked.Value;
            set => _isGxPLocked.Value = value;
        }

        public bool IsVisible
        {
            get => _isVisible.Value;
            set => _isVisible.Value = value;
        }

        public DelegateCommand SelectControlTypeCommand { get; }

        public SelectControlTypeViewModel SelectControlTypeViewModel { get; }

        private IParameter<SolutionAndControl> Parameter { get; }

        private IControlsHandler ControlsHandler { get; }

        public ControlSelectorViewModel(IParameter<SolutionAndControl> parameter, IControlsHandler controlsHandler, LockState lockingState)
        {
            Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
            ControlsHandler = controlsHandler ?? throw new ArgumentNullException(nameof(controlsHandler));
            // The execute lambda reads SelectControlTypeViewModel only when it runs, so assigning
            // that property after the command is built is fine. Can-execute re-reads the
            // solution's validity on every query.
            SelectControlTypeCommand = new DelegateCommand(() => SelectControlTypeViewModel.IsOpen = true, () =>

                parameter.Get().Solution.IsValid
                );
            SelectControlTypeViewModel = new SelectControlTypeViewModel(AutomationId + "_Popup");

            // Each popup entry built in the constructor is wired to this handler.
            foreach (ControlTypeViewModel controlTypeViewModel in SelectControlTypeViewModel.ControlTypes)
            {
                controlTypeViewModel.ControlTypeSelectedEventHandler += ControlTypeSelectedEventHandler;
            }

            // The properties are created with true and then overwritten below from the lock state.
            _isVisible = CreateProperty(true, "IsVisible");
            _isGxPLocked = CreateProperty(true, "IsGxPLocked");
            _isGxPMarkedForLocking = CreateProperty(true, "IsGxPMarkedForLocking");
            IsGxPMarkedForLocking = lockingState.IsLockable;
            IsGxPLocked = lockingState.IsLocked;
        }

        public void Update(MethodRunInjectionControlType selectedControlType)
        {
            // CanExecute is re-queried first. The assignment then goes through the setter, which
            // calls the handler, writes the parameter and raises its own notice before this one.
            SelectControlTypeCommand.RaiseCanExecuteChanged();
            SelectedControlType = selectedControlType;
            RaisePropertyChanged(() => SelectedControlType);
        }

        private void ControlTypeSelectedEventHandler(object sender, EventArgs eventArgs)
        {
            // The sender is cast directly, because only ControlTypeViewModel entries are
            // subscribed.
            var senderViewModel = (ControlTypeViewModel)sender;

            SelectedControlType = senderViewModel.ControlType;

            SelectControlTypeViewModel.IsOpen = false;
        }

        public void Revalidate()
        {
            // No validation of its own takes place; revalidating only refreshes the command and
            // the selected type.
            Refresh();
        }

        public void Refresh()
        {
            SelectControlTypeCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => SelectedControlType);
        }

        private readonly PropertyChangeProperty<bool> _isGxPMarkedForLocking;

        private readonly PropertyChangeProperty<bool> _isGxPLocked;

        private readonly PropertyChangeProperty<bool> _isVisible;
    }
}
