/*
 * Edits a solution name together with its injection control type in one table cell. The parameter
 * stores both as a SolutionAndControl. Writing a name asks the controls handler which control type
 * belongs to it. The embedded control-type selector calls back through
 * IControlTypeSelectionCallback to change the type. Every change of name, GxP state or validation
 * ends in UpdateControlSelector, which keeps the selector's lock flags in line with the cell's GxP
 * state and with the handler's locked steps.
 */
using System;
using System.ComponentModel;
using Solrato.Platform20.Common.DataError;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public sealed class SolutionWithControlCell : IControlTypeSelectionCallback, IEnterVariablesCellViewModel
    {
        private readonly IParameter<SolutionAndControl> _parameter;
        private readonly ValidationErrorProcessor _processor;
        private readonly PropertyChangeProperty<bool> _isEditable;
        private readonly IControlsHandler _controlsHandler;

        private bool _allowControlEditing;
        
        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        public SolutionWithControlCell(IParameter<SolutionAndControl> parameter, ValidationErrorProcessor processor, 
            GxpLockFlags gxpState, IControlsHandler controlsHandler, bool isCurrentlyVariable)
        {
            _parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
            _processor = processor ?? throw new ArgumentNullException(nameof(processor));
            _controlsHandler = controlsHandler ?? throw new ArgumentNullException(nameof(controlsHandler));
            IsCurrentlyVariable = isCurrentlyVariable;

            Errors = new DataErrorModule(this).ForProperty(nameof(SolutionName));
            PropertyChanger = new PropertyChangedModule(this);
            // PropertyChanger must be created before Gxp, which receives it.
            Gxp = new GxPProperties(gxpState, PropertyChanger);
            _isEditable = PropertyChanger.CreateProperty(true, nameof(IsEditable));

            // The selector starts from the stored control type and GxP lock state. It must exist
            // before UpdateControlSelector, which writes its lock flags.
            ControlTypeSelectorViewModel =
                new ControlSelectorViewModel(this, _parameter.Get().ControlType, LockState.FromGxpFlags(gxpState));
            UpdateControlSelector((string)_parameter.Get().Solution);
        }

        private IParameter<SolutionAndControl> Parameter => _parameter;

        private ValidationErrorProcessor Processor => _processor;
        
        private IControlsHandler ControlsHandler => _controlsHandler;

        public bool IsCurrentlyVariable { get; }

        private PropertyErrorModule Errors { get; }

        private PropertyChangedModule PropertyChanger { get; }

        private GxPProperties Gxp { get; }

        /// <summary>
        /// Returns 1 when the parameter key's cycle is negative, and 0 for cycle 0 or above.
        /// </summary>
        public int IsCreateNewCycleRow => _parameter.Key.Cycle >= 0 ? 0 : 1;

        public ControlSelectorViewModel ControlTypeSelectorViewModel { get; }

        public int MaxTextFieldLength => 50;

        public string SolutionName
        {
            get => (string)Parameter.Get().Solution;

            set
            {
                // The control type is recomputed from the new name, so typing or pasting a
                // solution also replaces any control type chosen earlier.
                Parameter.Set(new SolutionAndControl((Solution)value, ControlsHandler.ControlTypeFor(value)));
                PropertyChanger.RaisePropertyChanged(nameof(SolutionName));
                UpdateControlSelector(value);
            }
        }

        /// <summary>
        /// In GxP published mode, a solution in a locked step forces the selector to be locked and
        /// marked for locking even if this cell is not; outside that mode the selector copies the
        /// cell's own flags. Example: with the cell unlocked and the solution in a locked step,
        /// published mode gives IsGxPLocked true, and unpublished mode gives false.
        /// </summary>
        private void UpdateControlSelector(string value)
        {
            bool lockedFromPendingStep = ControlsHandler.IsSolutionInLockedStep(value);

            if (ControlsHandler.IsGxpPublishedMode())
            {
                ControlTypeSelectorViewModel.IsGxPLocked = Gxp.IsGxPLocked || lockedFromPendingStep;
                ControlTypeSelectorViewModel.IsGxPMarkedForLocking = Gxp.IsGxPMarkedForLocking || lockedFromPendingStep;
            }
            else
            {
                ControlTypeSelectorViewModel.IsGxPLocked = Gxp.IsGxPLocked;
                ControlTypeSelectorViewModel.IsGxPMarkedForLocking = Gxp.IsGxPMarkedForLocking;
            }
        }

        public bool IsEditable
        {
            get => _isEditable.Value;
            set => _isEditable.Value = value;
        }

        public bool IsGxPMarkedForLocking
        {
            get => Gxp.IsGxPMarkedForLocking;
            set => Gxp.IsGxPMarkedForLocking = value;
        }

        public bool IsGxPLocked
        {
            get => Gxp.IsGxPLocked;
            set => Gxp.IsGxPLocked = value;
        }

        public object CopyToClipboardValue => SolutionName;

        public bool AcceptsClipboardPaste => IsEditable;

        public bool IsFocusable => true;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => PropertyChanger.PropertyChanged += value;
            remove => PropertyChanger.PropertyChanged -= value;
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add => Errors.ErrorsChanged += value;
            remove => Errors.ErrorsChanged -= value;
        }

        public bool HasErrors => Errors.HasErrors;
        
        public bool IsPerCycle { get => false; set { } }

        /// <summary>
        /// Applies the chosen type only when the stored solution is valid; otherwise None goes to
        /// both the handler and the selector, so an invalid solution never keeps a control type.
        /// </summary>
        public void ControlTypeSelected(SelectControlTypeViewModel caller,
            MethodRunInjectionControlType type)
        {
            var invalidSolution = Parameter.Get().Solution;
            var invalid = invalidSolution.IsValid ? type : MethodRunInjectionControlType.None;

            ControlsHandler.ChangeControl(SolutionName, invalid);
            ControlTypeSelectorViewModel.Update(invalid);
            UpdateControlSelector((string)invalidSolution);
        }

        public bool SelectionAllowed(SelectControlTypeViewModel caller)
        {
            // Needs both a valid solution and a used channel; the latter is recorded by
            // ChannelUsedChanged, so this returns false until that has been called with true.
            return Parameter.Get().Solution.IsValid && _allowControlEditing;
        }

        public void ChannelUsedChanged(bool used)
        {
            // Text editing needs the channel to be used and the cell to be currently variable,
            // while control editing needs only a used channel.
            IsEditable = used && IsCurrentlyVariable;
            _allowControlEditing = used;

            // Re-queries the selector command's can-execute state, which depends on the
            // _allowControlEditing value just set.
            ControlTypeSelectorViewModel.SelectControlTypeCommandRaiseCanExecuteChanged();

            PropertyChanger.RaisePropertyChanged(nameof(SolutionName)); //Make sure validation is triggered when used changes
        }

        public void GxPStateUpdated(GxpLockFlags flags)
        {
            Gxp.UpdateState(flags);
            UpdateControlSelector(SolutionName);
        }

        public void ClipboardPaste(string value)
        {
            // Goes through the SolutionName setter, so a paste also updates the control type and
            // the lock flags.
            SolutionName = value;
        }

        /// <summary>
        /// Validates once at creation, so errors show before any edit.
        /// </summary>
        public void Created() => Revalidate();

        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            return Errors.GetErrors(propertyName);
        }

        public void Revalidate()
        {
            // Errors are replaced, not merged; afterwards the selector is resynced to the
            // handler's type for the current name, and its lock flags are reapplied.
            var errors = _processor.ProcessErrors(_parameter.Validate());
            Errors.ClearAndAddNewErrors(errors);
            ControlTypeSelectorViewModel.Update(ControlsHandler.ControlTypeFor(SolutionName));
            UpdateControlSelector(SolutionName);
        }

        /// <summary>
        /// Only raises a change for SolutionName; no revalidation happens here.
        /// </summary>
        public void Refresh() => PropertyChanger.RaisePropertyChanged(nameof(SolutionName));
    }

}
