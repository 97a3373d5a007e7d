/*
 * An editable numeric cell that validates text through the model's parser and reports failures
 * through INotifyDataErrorInfo. Valid input is passed to the model and clears the errors. Invalid
 * input is kept only in this view model, together with one error message, so the user keeps seeing
 * the rejected text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class NumericEditableVariableTableCellViewModel : VariableTableCellViewModel, INotifyDataErrorInfo
    {
        private readonly NumericVariableModel _model;
        private List<string> _errors = new List<string>();
        private string _localValue = null;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Every assignment replaces the whole list and raises ErrorsChanged for Value, which is
        /// the only property that carries errors.
        /// </summary>
        private List<string> Errors
        {
            get => _errors;

            set
            {
                _errors = value;
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(Value)));
            }
        }

        public override bool HasErrors => Errors.Any();

        public bool IsNegativeNumbersAllowed { get; }

        public override string Value
        {
            // While there is an error, the getter returns the raw text the user typed, because the
            // model still holds the last valid value.
            get => HasErrors ? _localValue : _model.Value;
            set
            {
                // The raw text is stored before parsing so that the getter can show it if Fail
                // runs.
                _localValue = value;
                // The parser calls back either Success or Fail, and both replace Errors before the
                // Value change is raised.
                _model.ValueParser.Parse(value, Success, Fail);
                RaisePropertyChanged(() => Value);
            }
        }

        private void Success(float? value)
        {
            _model.ValueFromEditor(value);
            Errors = new List<string>();
        }

        private void Fail(string errorMessage)
        {
            Errors = new List<string> { errorMessage };
        }

        internal NumericEditableVariableTableCellViewModel(NumericVariableModel model, bool allowNegativeNumbers)
        {
            _model = model;
            IsNumeric = true;
            // This class only stores the flag; nothing here uses it to reject negative input.
            IsNegativeNumbersAllowed = allowNegativeNumbers;
        }

        /// <summary>
        /// The same error list is returned for any property name, including null or empty.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return Errors;
        }
    }
}
