/*
 * Wraps a string-valued parameter as one editable grid cell. It reads its starting text from the
 * parameter and writes every accepted edit straight back to it. Validation errors are reported
 * only for the Value property and are recomputed only when Revalidate runs; Created runs it once
 * and the Value setter never does. Refresh re-reads the parameter without writing anything back.
 * Change events for Value, IsEditable and the two GxP flags all go through one
 * PropertyChangedModule, so listeners see them all on the single PropertyChanged event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;
using Solrato.Platform20.Common.DataError;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    /// <summary>
    /// Subclasses fix the paste rule by passing a copy validator to the base constructor;
    /// everything else about storing, limiting and validating the text lives here.
    /// </summary>
    public abstract class BaseCellViewModel : IEnterVariablesCellViewModel, IDynamicDataGridCellViewModel, INotifyPropertyChanged, INotifyDataErrorInfo, IRevalidator
    {
        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        private string _value;

        protected BaseCellViewModel(IParameter<string> parameter, ValidationErrorProcessor processor, int maxLength, GxpLockFlags gxpState, Func<string, bool> copyValidator)
        {
            // Zero is allowed, but then the setter rejects every non-empty string and only "" can
            // be stored.
            if (maxLength < 0)
                throw new ArgumentOutOfRangeException(nameof(maxLength), "Expected non-negative value");

            MaxTextFieldLength = maxLength;
            _value = parameter.Get() ?? "";
            Processor = processor ?? throw new ArgumentNullException(nameof(processor));
            Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
            // Without a validator, any non-null pasted text is passed on to the Value setter.
            CopyValidator = copyValidator ?? AlwaysTrueValidator;
            // PropertyChanger must exist before GxP and _isEditable are built, because both raise
            // their changes through it.
            PropertyChanger = new PropertyChangedModule(this);
            // Errors are tracked for the Value property only.
            Errors = new DataErrorModule(this).ForProperty(nameof(Value));
            GxP = new GxPProperties(gxpState, PropertyChanger);
            _isEditable = PropertyChanger.CreateProperty(true, nameof(IsEditable));
        }

        private static bool AlwaysTrueValidator(string str)
        {
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => PropertyChanger.PropertyChanged += value;
            remove => PropertyChanger.PropertyChanged -= value;
        }

        public int MaxTextFieldLength { get; }

        public string Value
        {
            get => _value;

            set
            {
                // Text longer than the limit is dropped with no error and no event, and the old
                // text stays. With a limit of 50, a 51-character string leaves Value unchanged.
                if (value.Length > MaxTextFieldLength)
                    return;

                _value = value;
                // Every accepted set writes through to the parameter, even when the text is the
                // same as before.
                Parameter.Set(value);
                PropertyChanger.RaisePropertyChanged(nameof(Value));
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add => Errors.ErrorsChanged += value;
            remove => Errors.ErrorsChanged -= value;
        }

        public bool HasErrors => Errors.HasErrors;

        public IEnumerable GetErrors(string propertyName)
        {
            return Errors.GetErrors(propertyName);
        }

        public bool IsEditable
        {
            // A per-cycle cell reports itself editable even after ChannelUsedChanged(false) has
            // cleared the stored flag.
            get => _isEditable.Value || IsPerCycle;
            private set => _isEditable.Value = value;
        }

        public bool IsFocusable => true;

        public bool IsGxPMarkedForLocking {
            get => GxP.IsGxPMarkedForLocking;
            set => GxP.IsGxPMarkedForLocking = value;
        }

        public bool IsGxPLocked {
            get => GxP.IsGxPLocked;
            set => GxP.IsGxPLocked = value;
        }
        public bool IsPerCycle { get; set; }

        private ValidationErrorProcessor Processor { get; }

        private IParameter<string> Parameter { get; }

        public Func<string, bool> CopyValidator { get; }

        private PropertyErrorModule Errors { get; }
        private PropertyChangedModule PropertyChanger { get; }
        private readonly PropertyChangeProperty<bool> _isEditable;
        private GxPProperties GxP { get; }

        /// <summary>
        /// Copying always yields the current text, whether or not the cell is editable.
        /// </summary>
        public object CopyToClipboardValue => Value;

        /// <summary>
        /// Paste is offered only while the cell counts as editable, including the per-cycle
        /// override.
        /// </summary>
        public bool AcceptsClipboardPaste => IsEditable;

        public void ClipboardPaste(string value)
        {
            // Null or rejected text leaves the cell unchanged, and accepted text still passes
            // through the length check in the Value setter.
            if (value != null && CopyValidator(value))
                Value = value ?? "";
        }

        public void Created()
        {
            Revalidate();
        }

        /// <summary>
        /// Replaces the whole error set with the processed result of the parameter's own
        /// validation, so errors that no longer apply are cleared.
        /// </summary>
        public void Revalidate()
        {
            var validationResult = Parameter.Validate();
            var errorMessages = Processor.ProcessErrors(validationResult);
            Errors.ClearAndAddNewErrors(errorMessages);
        }

        public void ChannelUsedChanged(bool used)
        {
            // Stores whether the channel is used; IsEditable still stays true for per-cycle cells.
            IsEditable = used;
            // Raises a Value change as well as the editable change, so bindings on Value are
            // notified too.
            PropertyChanger.RaisePropertyChanged(nameof(Value));
        }

        public void GxPStateUpdated(GxpLockFlags flags)
        {
            GxP.UpdateState(flags);
        }

        public void Refresh()
        {
            // Takes the parameter's current value without calling Set, so nothing is written back;
            // a null value becomes "".
            _value = Parameter.Get() ?? "";
            PropertyChanger.RaisePropertyChanged(nameof(Value));
        }
    }
}
