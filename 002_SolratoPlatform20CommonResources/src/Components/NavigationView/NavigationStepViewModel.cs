/*
 * Represents one step of a step-by-step navigation: its name, automation id, the view model shown
 * for it, and flags for active, enabled and first, last or only position. Clicking a step runs
 * TryActivateStepCommand, which only raises TryActivateStepEventHandler. The owning navigation
 * view model then decides whether to switch and calls SetIsActiveStep. The optional validator is
 * consulted on the step being left, with the step being entered as its argument.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.NavigationView
{
    public class NavigationStepViewModel : PropertyChangedNotifier
    {
        public event EventHandler TryActivateStepEventHandler;

        private bool _isStepActive;
        private bool _isStepEnabled;
        private ICommand _tryActivateStepCommand;
        private bool _isOnlyStep;
        private bool _isFirstStep;
        private bool _isLastStep;

        /// <summary>
        /// Null when built through a constructor without a validator, in which case ValidateStep
        /// allows every transition.
        /// </summary>
        private readonly Func <NavigationStepViewModel, bool> _validateStep;

        public bool IsOnlyStep
        {
            get { return _isOnlyStep; }
            set
            {
                if (_isOnlyStep == value)
                {
                    return;
                }
                _isOnlyStep = value;
                RaisePropertyChanged(() => IsOnlyStep);
            }
        }

        public bool IsFirstStep
        {
            get { return _isFirstStep; }
            set
            {
                if (_isFirstStep == value)
                {
                    return;
                }
                _isFirstStep = value;
                RaisePropertyChanged(() => IsFirstStep);
            }
        }

        public bool IsLastStep
        {
            get { return _isLastStep; }
            set
            {
                if (_isLastStep == value)
                {
                    return;
                }
                _isLastStep = value;
                RaisePropertyChanged(() => IsLastStep);
            }
        }

        public bool IsStepActive
        {
            get { return _isStepActive; }
            // Private so the active flag changes only through SetIsActiveStep, which the
            // navigation view model calls while swapping steps.
            private set
            {
                if (_isStepActive == value)
                {
                    return;
                }
                _isStepActive = value;
                RaisePropertyChanged(() => IsStepActive);
            }
        }

        public bool IsStepEnabled
        {
            get
            {
                return _isStepEnabled;
            }
            set
            {
                if (_isStepEnabled == value)
                {
                    return;
                }
                _isStepEnabled = value;
                RaisePropertyChanged(() => IsStepEnabled);
            }
        }

        public string StepName { get; }
        public string AutomationId { get; }
        public object StepViewModel { get; }

        /// <summary>
        /// Created on first read and then reused, so every binding gets the same command instance.
        /// </summary>
        public ICommand TryActivateStepCommand => _tryActivateStepCommand ?? (_tryActivateStepCommand = new DelegateCommand(TryActivateStep));

        public NavigationStepViewModel(string stepName, string automationId, object stepViewModel, Func <NavigationStepViewModel, bool> validateStep)
            : this(stepName, automationId, stepViewModel, validateStep, false)
        {
        }

        /// <summary>
        /// Chains to the isActive constructor first, then stores the validator; the four-argument
        /// validator overload passes isActive false.
        /// </summary>
        public NavigationStepViewModel(string stepName, string automationId, object stepViewModel, Func<NavigationStepViewModel, bool> validateStep, bool isActive)
            : this(stepName, automationId, stepViewModel, isActive)
        {
            _validateStep = validateStep;
        }

        public NavigationStepViewModel(string stepName, string automationId, object stepViewModel) 
            : this(stepName, automationId, stepViewModel, false)
        {
        }

        /// <summary>
        /// Fields are written directly, so construction raises no change notifications; a step
        /// starts enabled, with all position flags false until the navigation view model sets them.
        /// </summary>
        public NavigationStepViewModel(string stepName, string automationId, object stepViewModel, bool isActive)
        {
            _isStepActive = isActive;
            _isStepEnabled = true;
            StepName = stepName;
            AutomationId = automationId;
            StepViewModel = stepViewModel;
        }

        internal void SetIsActiveStep(bool isActiveStep)
        {
            IsStepActive = isActiveStep;
        }

        internal bool ValidateStep(NavigationStepViewModel toStep)
        {
            // Without a validator the move is allowed; otherwise the validator decides, and a
            // false result keeps the current step active.
            return _validateStep == null || _validateStep.Invoke(toStep);
        }

        private void TryActivateStep()
        {
            // Sends this step as sender; the navigation view model casts it back to find the
            // target step.
            TryActivateStepEventHandler?.Invoke(this, EventArgs.Empty);
        }
    }

}
