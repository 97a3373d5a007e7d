/*
 * Edits a solution parameter that also carries a control type, together with the boolean that
 * marks the solution as variable. Text entered for the solution goes through SetParameterValue. It
 * looks up the control type the controls handler has for that name and stores both as one
 * SolutionAndControl. When a type is picked, the ControlSelectorViewModel calls back through
 * IControlTypeSelectionCallback. The handler is then told about the change and
 * OnControlSampleTypeSelected is raised. Value and ControlType changes are raised only when that
 * part of the stored pair differs.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
    public sealed class SolutionAndControlSelectorIsVariableParameterViewModel : ParameterViewModel, IControlTypeSelectionCallback
    {
        /// <summary>
        /// Stores solution and control type together; the private properties below read it and
        /// replace it whole.
        /// </summary>
        private readonly IParameter<SolutionAndControl> _solutionAndControlParameter;
        private readonly BooleanParameterModel _isVariableModel;
        private readonly IControlsHandler _controlsHandler;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="solutionAndControlModel">The solution and control model.</param>
        /// <param name="isVariableModel">The boolean parameter.</param>
        /// <param name="lockingState">The state which determines, whether the viewmodel itself respectively its view should be readonly.</param>
        /// <param name="automationId">The control's automation id.</param>
        /// <param name="isVariableAutomationId">The control's automation id.</param>
        /// <param name="controlsHandler">The control's handler.</param>
        public SolutionAndControlSelectorIsVariableParameterViewModel(SolutionAndControlParameterModel solutionAndControlModel, BooleanParameterModel isVariableModel, LockState lockingState, string automationId, string isVariableAutomationId, IControlsHandler controlsHandler)
            : base(solutionAndControlModel, lockingState, automationId)
        {
            _solutionAndControlParameter = solutionAndControlModel.Parameter;
            _isVariableModel = isVariableModel;
            _controlsHandler = controlsHandler;
            // The selector starts from the control type currently stored in the parameter and gets
            // this object as its callback.
            ControlTypeSelectorViewModel = new ControlSelectorViewModel(this, ControlType, lockingState);
            IsVariableAutomationId = isVariableAutomationId;
        }

        #endregion

        #region Public properties

        public bool IsVariable
        {
            get { return _isVariableModel.Value; }
            set
            {
                // Returns early on an unchanged value, so no change notification is raised.
                if (_isVariableModel.Value == value)
                {
                    return;
                }

                _isVariableModel.Value = value;
                PropertyChanger.RaisePropertyChanged(nameof(IsVariable));
            }
        }

        public string IsVariableAutomationId { get; }

        public ControlSelectorViewModel ControlTypeSelectorViewModel { get; }

        public event EventHandler OnControlSampleTypeSelected;

        public void ControlTypeSelected(SelectControlTypeViewModel caller, MethodRunInjectionControlType type)
        {
            // Setting the type stores a new SolutionAndControl that keeps the solution. The
            // handler then gets the current name and type before listeners are notified.
            ControlType = type;
            _controlsHandler.ChangeControl(Value, type);
            OnControlSampleTypeSelected?.Invoke(this, EventArgs.Empty);
        }

        public bool SelectionAllowed(SelectControlTypeViewModel caller)
        {
            // A control type can be picked only after a solution name has been entered.
            return !string.IsNullOrEmpty(Value);
        }

        public void UpdateControls()
        {
            // Reads the handler's type for the current solution into the selector without writing
            // the parameter.
            ControlTypeSelectorViewModel.SelectedControlType = _controlsHandler.ControlTypeFor(Value);
        }

        #endregion

        #region Protected overrides

        protected override void SetParameterValue(string value)
        {
            // The type comes from the handler, not from the old value, so a new name picks up
            // whatever type the handler has for it.
            MethodRunInjectionControlType controlType = _controlsHandler.ControlTypeFor(value);
            SolutionAndControl = new SolutionAndControl(new Solution(value), controlType);
            ControlTypeSelectorViewModel.SelectedControlType = controlType;
            // SelectionAllowed depends on the name just set, so the selector's command must
            // re-query whether it can run.
            ControlTypeSelectorViewModel.SelectControlTypeCommandRaiseCanExecuteChanged();
        }

        #endregion

        #region Private properties

        private SolutionAndControl SolutionAndControl
        {
            get { return _solutionAndControlParameter.Get(); }
            set
            {
                // Captures the old pair before Set so the checks below can tell which part
                // changed; changing only the type raises SolutionAndControl and ControlType but
                // not Value.
                SolutionAndControl oldSolutionAndControl = SolutionAndControl;
                _solutionAndControlParameter.Set(value);
                PropertyChanger.RaisePropertyChanged(nameof(SolutionAndControl));
                // Names are compared ordinally, so a change in letter case counts as a new name.
                if (!string.Equals(value.Solution.SolutionName, oldSolutionAndControl.Solution.SolutionName, StringComparison.Ordinal))
                {
                    PropertyChanger.RaisePropertyChanged(nameof(Value));
                }

                if (!Equals(value.ControlType, oldSolutionAndControl.ControlType))
                {
                    PropertyChanger.RaisePropertyChanged(nameof(ControlType));
                }
            }
        }

        private MethodRunInjectionControlType ControlType
        {
            get { return _solutionAndControlParameter.Get().ControlType; }
            // Keeps the stored solution and swaps only the type, going through the
            // SolutionAndControl setter for its notifications.
            set { SolutionAndControl = new SolutionAndControl(_solutionAndControlParameter.Get().Solution, value); }
        }

        #endregion
    }
}
