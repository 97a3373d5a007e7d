/*
 * Backs one editable row of the initial-value table: the fit option chosen for a template
 * parameter and the start value typed for it. The text is kept in the user's culture, using a
 * comma decimal separator when the current culture uses one, and is written to the model in
 * invariant form with a point, but only when it validates. Edits run the string validation, notify
 * bindings and tell the callback, which the owning table assigns after construction. Choosing a
 * fit option copies that option's fit mode and default start value into the row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class InitialValueTableRowViewModel : ValidationBase
    {
        /// <summary>
        /// Longer input is dropped by the StartValue setter, and the same limit is passed to the
        /// string validator.
        /// </summary>
        private const int MaxStartValueChar = 15;
        private readonly IGxPFeature _gxPFeature;
        private string _startValue;
        public IInitialValueCallback Callback { get; set; }

        public TemplateParameterItem Model { get; private set; }

        public string FitPurposeText { get { return FitPurpose.ToString(); } }

        public FitPurpose FitPurpose { get; private set; }

        public string FitModelName { get; private set; }

        public string Name { get { return Model.Name; } }

        public bool IsLocked { get { return _gxPFeature.IsLocked; } }
        public bool IsLockable { get { return _gxPFeature.IsLockable; } }

        /// <summary>
        /// A new list is built on every read, in FitOptions order. An option outside the three
        /// known fit modes makes FitOptionName throw.
        /// </summary>
        public List<string> ParameterOptions
        {
            get
            {
                return Model.FitOptions.FitOptions.Select(FitOptionName).ToList();
            }
        }

        public bool IsUpdatingStartValueFromSelectedOptionIndex { get; set; }

        public int SelectedOptionIndex
        {
            get
            {
                // Returns the first option equal to the model's current fit mode, or 0 when none
                // matches.
                for (var i = 0; i < Model.FitOptions.FitOptions.Count; i++)
                {
                    if (Model.FitPublic == Model.FitOptions.GetFitOption(i))
                    {
                        return i;
                    }
                }
                return 0;
            }
            set
            {
                var fit = Model.FitOptions.GetFitOption(value);
                var startValue = ConvertToCurrentCultureWithoutNaN(Model.FitOptions.GetStartValue(value));
                // Nothing is written or raised when both the fit mode and the converted default
                // start value already match, so re-selecting the current option is a no-op.
                if (Model.FitPublic != fit || !string.Equals(StartValue, startValue, StringComparison.Ordinal))
                {
                    Model.FitPublic = fit;

                    // The flag is true only while StartValue is set from here, so code reacting to
                    // that change can tell it apart from typing; finally clears the flag even if
                    // the setter throws.
                    IsUpdatingStartValueFromSelectedOptionIndex = true;
                    try
                    {
                        StartValue = startValue;
                    }
                    finally
                    {
                        IsUpdatingStartValueFromSelectedOptionIndex = false;
                    }
                    RaisePropertyChanged(() => SelectedOptionIndex);
                }
            }
        }

        public string SelectedOption
        {
            get { return ParameterOptions[SelectedOptionIndex]; }
        }

        /// <summary>
        /// Reads and writes the model's expression, converting between the invariant form and the
        /// current culture; reading gives "" when the stored expression contains "nan".
        /// </summary>
        private string StartValueExpressionCurrentCulture
        {
            get { return ConvertToCurrentCultureWithoutNaN(Model.StartValueExpression); }
            set
            {
                Model.StartValueExpression = ConvertToInvariantCulture(value);
            }
        }

        public string StartValue
        {
            get
            {
                // Until the user types, _startValue is null and the model's expression in the
                // current culture is shown instead.
                return _startValue ?? StartValueExpressionCurrentCulture;
            }
            set
            {
                if (value == null)
                {
                    // Null clears the text without validation, notification or callback, and
                    // leaves the model unchanged.
                    _startValue = "";
                    return;
                }

                if (value.Length > MaxStartValueChar)
                {
                    // Over-long input is ignored silently: the previous text stays and no change
                    // is raised.
                    return;
                }

                _startValue = value;

                // Invalid text is kept in _startValue for display but is not written to the model,
                // so the model keeps its last valid expression.
                var stringValidation = CreateInitialValueValidation();
                if (stringValidation.IsValid)
                {
                    StartValueExpressionCurrentCulture = _startValue;
                }

                RaisePropertyChanged(() => StartValue);
                HandleStringValidation(() => StartValue, stringValidation);

                // Copied to a local so the null check and the call use the same reference.
                var callback = Callback;
                if (callback != null) callback.InitialValueUpdated();
            }
        }

        public bool IsInitialValueOK()
        {
            return CreateInitialValueValidation().IsValid;
        }

        private StringValidationResult CreateInitialValueValidation()
        {
            // Validation always runs on the current StartValue, which is either the typed text or
            // the model's expression.
            var valueOK = CheckInitialValueIsOk(StartValue);

            return new InitialValueValidation(MaxStartValueChar).ValidateInitialValue(StartValue, valueOK);
        }

        /// <summary>
        /// Returns a new validator with a length of 30, not the 15-character limit used for
        /// StartValue.
        /// </summary>
        public virtual ValidationString VerifyInitStartValue()
        {
            return new ValidationString(30);
        }

        static bool CheckInitialValueIsOk(string initialValue)
        {
            try
            {
                // The text is converted to invariant form before the expression check. A separator
                // that is wrong for the culture also fails, for example "1.5" under a comma
                // culture. The check throwing InvalidOperationException counts as not OK.
                return FitModel.CheckExpression(ConvertToInvariantCulture(initialValue)) && !ContainsInvalidDecimalSeparator(initialValue);
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        #region Commands

        private ICommand _resetCommand;

        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new DelegateCommand<Object>(ResetCommandExecuted));
            }
        }

        /// <summary>
        /// Reassigning StartValue afterwards runs validation, notification and the callback even
        /// when the index setter changed nothing. It also replaces any typed invalid text with the
        /// model's last valid expression.
        /// </summary>
        internal void ResetCommandExecuted(object param)
        {
            // Setting the SelectedOptionIndex will cause the validation of the parameter property

            SelectedOptionIndex = 0;
            StartValue = StartValueExpressionCurrentCulture;
        }

        #endregion

        #region CTor

        /// <summary>
        /// Callback is still null here and StartValue is not assigned, so construction raises a
        /// change and shows the validation state of the model's expression without calling any
        /// callback.
        /// </summary>
        internal InitialValueTableRowViewModel(FitPurpose fitPurpose, string fitModelName, TemplateParameterItem parameterItem, IGxPFeature gxPFeature)
        {
            Model = parameterItem;

            FitPurpose = fitPurpose;
            FitModelName = fitModelName;
            _gxPFeature = gxPFeature;
            RaisePropertyChanged(() => StartValue);
            HandleStringValidation(() => StartValue, CreateInitialValueValidation());
        }
        #endregion CTor

        internal static string FitOptionName(ParameterFitPublic fit)
        {
            switch (fit)
            {
                case ParameterFitPublic.FitGlobal:
                    return "Fit global";
                case ParameterFitPublic.FitLocal:
                    return "Fit local";
                case ParameterFitPublic.Fixed:
                    return "Constant";
                default:
                    // Any other fit mode throws, which also makes ParameterOptions throw.
                    throw new ArgumentException("Fit not supported.", "fit");
            }
        }

        private static string ConvertToCurrentCultureWithoutNaN(string startValueExpression)
        {
            // Any "nan", in any letter case, is shown as an empty field, which then fails
            // validation.
            if (startValueExpression.ToLower(CultureInfo.CurrentCulture).Contains("nan"))
            {
                return "";
            }
            // In order to keep the current decimal separator during the calculating processes
            if (IsCurrentDecimalSeparatorComma)
            {
                // For example "1.5e-3" becomes "1,5e-3" under a comma culture; under a point
                // culture the text is returned unchanged.
                startValueExpression = startValueExpression.Replace(".", ",");
            }
            return startValueExpression;
        }

        private static string ConvertToInvariantCulture(string startValueExpression)
        {
            // In order to keep the invariant decimal separator during the calculating processes
            if (IsCurrentDecimalSeparatorComma)
            {
                // The reverse of the conversion above: "1,5" becomes "1.5" under a comma culture;
                // otherwise the text is unchanged.
                startValueExpression = startValueExpression.Replace(",", ".");
            }
            return startValueExpression;
        }

        private static bool ContainsInvalidDecimalSeparator(string startValueExpression)
        {
            // The separator that is wrong for the current culture is reported: a point under a
            // comma culture, otherwise a comma.
            return startValueExpression.Contains(IsCurrentDecimalSeparatorComma ? "." : ",");
        }

        private static bool IsCurrentDecimalSeparatorComma
        {
            get
            {
                // Read from the current thread's culture on each call, so every conversion follows
                // the culture in effect at that moment.
                return string.Equals(Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator, ",", StringComparison.Ordinal);
            }
        }
    }
}
