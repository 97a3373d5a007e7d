/*
 * Keeps validation error messages for each property of a view model and exposes them through
 * INotifyDataErrorInfo, so bindings can show them. Each Handle* method clears a property's old
 * messages, turns an invalid validation result into one text message, stores it and raises
 * ErrorsChanged. The SetViewModel*Property helpers wrap this for text-backed inputs: they store
 * the raw text, optionally validate it, parse it, push the parsed value into a model setter and
 * raise PropertyChanged. Properties are named by lambdas such as () => FlowRate.
 * ExtractNameFromProperty reduces each lambda to a property name, which is the key into the shared
 * error dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Properties;

namespace Solrato.Platform20.Common.Validation
{
    /// <summary>
    /// Gets RaisePropertyChanged from PropertyChangedNotifier; the SetViewModel* helpers call it
    /// after they update a value.
    /// </summary>
    public class ValidationBase : PropertyChangedNotifier, INotifyDataErrorInfo, IDisposable
    {
        /// <summary>
        /// Error lists keyed by property name. CleanPropertyErrors leaves an empty list under the
        /// key, while RemoveError deletes the key. Either way HasErrors sees no messages, but
        /// GetErrors then returns the empty list or null respectively.
        /// </summary>
        private readonly Dictionary<string, Collection<string>> _propErrors = new Dictionary<string, Collection<string>>();

        /// <summary>
        /// Set by Dispose(bool) so that repeated Dispose calls return early.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Replaces the property's messages with at most one, built from the result, and returns
        /// whether the result was valid. ErrorsChanged is raised in both cases, so a binding drops
        /// a stale message once the value becomes valid again. For example, a value that was too
        /// high and is now in range empties the list, raises the event and returns true.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected bool HandleDoubleValidation<T>(Expression<Func<T>> propertyExpression, DoubleValidationResult validationResult)
        {
            if (validationResult == null)
            {
                throw new ArgumentNullException(nameof(validationResult));
            }

            var isValid = true;
            // Clearing first keeps a single current message per property; without it every call on
            // an invalid value would add another entry.
            CleanPropertyErrors(propertyExpression);

            if (!validationResult.IsValid)
            {
                CreateDoubleValidationError(propertyExpression, validationResult);
                isValid = false;
            }

            OnPropertyErrorsChanged(propertyExpression);
            return isValid;
        }

        /// <summary>
        /// Same clear, add, raise flow as HandleDoubleValidation, for results of nullable number
        /// fields.
        /// </summary>
        protected bool HandleNullableDoubleValidation<T>(Expression<Func<T>> propertyExpression,
            NullableDoubleValidationResult validationResult)
        {
            if (validationResult == null)
            {
                throw new ArgumentNullException(nameof(validationResult));
            }

            var isValid = true;
            CleanPropertyErrors(propertyExpression);

            if (!validationResult.IsValid)
            {
                CreateNullableDoubleValidationError(propertyExpression, validationResult);
                isValid = false;
            }

            OnPropertyErrorsChanged(propertyExpression);
            return isValid;
        }

        /// <summary>
        /// Rechecks null and validity, so a valid result adds nothing even when this is called
        /// directly. The text comes from the overridable overload, so a subclass can word it per
        /// property.
        /// </summary>
        private void CreateDoubleValidationError<T>(Expression<Func<T>> propertyExpression, DoubleValidationResult validationResult)
        {
            if (validationResult == null)
            {
                throw new ArgumentNullException(nameof(validationResult));
            }

            if (validationResult.IsValid)
            {
                return;
            }

            var errorString = CreateDoubleValidationErrorMessage(propertyExpression, validationResult.ValidationProblem,
                validationResult.MinValue,
                validationResult.MaxValue);

            AddValidationError(propertyExpression, errorString);
        }

        /// <summary>
        /// Nullable results reuse the double message builder with the same problem type and bounds.
        /// </summary>
        private void CreateNullableDoubleValidationError<T>(Expression<Func<T>> propertyExpression,
            NullableDoubleValidationResult validationResult)
        {
            if (validationResult == null)
            {
                throw new ArgumentNullException(nameof(validationResult));
            }

            if (validationResult.IsValid)
            {
                return;
            }

            var errorString = CreateDoubleValidationErrorMessage(propertyExpression, validationResult.ValidationProblem,
                validationResult.MinValue,
                validationResult.MaxValue);

            AddValidationError(propertyExpression, errorString);
        }

        /// <summary>
        /// Hook for subclasses that want property-specific wording; the default ignores the
        /// expression and delegates to the static builder.
        /// </summary>
        protected virtual string CreateDoubleValidationErrorMessage<T>(Expression<Func<T>> propertyExpression,
            NumberValidationProblemType problemType, double minValue, double maxValue)
        {
            return CreateDoubleValidationErrorMessage(problemType, minValue, maxValue);
        }

        /// <summary>
        /// Maps a problem type to an English message, formatted with the current culture, so 0.5
        /// shows as "0,5" under a comma-decimal culture. For example, ValueTooLow with 0 and 100
        /// gives "Value is too low. Enter a value between 0 and 100." ValueTooLowOnlyLowValueCheck
        /// uses only minValue. Any type not listed, such as Default, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string CreateDoubleValidationErrorMessage(NumberValidationProblemType problemType,
            double minValue, double maxValue)
        {
            switch (problemType)
            {
                case NumberValidationProblemType.NoValueEntered:
                    return string.Format(CultureInfo.CurrentCulture, "Value must be a number between {0} and {1}.", minValue,
                        maxValue);
                case NumberValidationProblemType.WrongFormat:
                    return string.Format(CultureInfo.CurrentCulture,
                        "Value is in wrong format. Enter a value between {0} and {1}.", minValue, maxValue);
                case NumberValidationProblemType.ValueTooLow:
                    return string.Format(CultureInfo.CurrentCulture, "Value is too low. Enter a value between {0} and {1}.",
                        minValue, maxValue);
                case NumberValidationProblemType.ValueTooLowOnlyLowValueCheck:
                    return string.Format(CultureInfo.CurrentCulture, "Value is too low. Enter a value {0} or higher.",
                        minValue);
                case NumberValidationProblemType.ValueTooHigh:
                    return string.Format(CultureInfo.CurrentCulture, "Value is too high. Enter a value between {0} and {1}.",
                        minValue, maxValue);
                default:
                    throw new ArgumentOutOfRangeException(nameof(problemType), Resources.ThisProblemTypeIsNotHandled);
            }
        }

        /// <summary>
        /// Integer counterpart of HandleDoubleValidation. Its message comes straight from the
        /// static builder, with no virtual hook in between.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected bool HandleIntValidation<T>(Expression<Func<T>> propertyExpression, IntValidationResult validationResult)
        {
            if (validationResult == null)
            {
                throw new ArgumentNullException(nameof(validationResult));
            }

            var isValid = true;
            CleanPropertyErrors(propertyExpression);

            if (!validationResult.IsValid)
            {
                CreateIntValidationError(propertyExpression, validationResult);
                isValid = false;
            }

            OnPropertyErrorsChanged(propertyExpression);
            return isValid;
        }

        private void CreateIntValidationError<T>(Expression<Func<T>> propertyExpression, IntValidationResult validationResult)
        {
            if (validationResult == null)
            {
                throw new ArgumentNullException(nameof(validationResult));
            }

            if (validationResult.IsValid)
            {
                return;
            }

            var errorString = CreateIntValidationErrorMessage(validationResult.ValidationProblem, validationResult.MinValue,
                validationResult.MaxValue);

            AddValidationError(propertyExpression, errorString);
        }

        /// <summary>
        /// Same mapping as the double builder but without ValueTooLowOnlyLowValueCheck, so that
        /// type throws here.
        /// </summary>
        public static string CreateIntValidationErrorMessage(NumberValidationProblemType problemType, int minValue,
            int maxValue)
        {
            switch (problemType)
            {
                case NumberValidationProblemType.NoValueEntered:
                    return string.Format(CultureInfo.CurrentCulture, "Value must be a number between {0} and {1}.", minValue,
                        maxValue);
                case NumberValidationProblemType.WrongFormat:
                    return string.Format(CultureInfo.CurrentCulture,
                        "Value is in wrong format. Enter a value between {0} and {1}.", minValue, maxValue);
                case NumberValidationProblemType.ValueTooLow:
                    return string.Format(CultureInfo.CurrentCulture, "Value is too low. Enter a value between {0} and {1}.",
                        minValue, maxValue);
                case NumberValidationProblemType.ValueTooHigh:
                    return string.Format(CultureInfo.CurrentCulture, "Value is too high. Enter a value between {0} and {1}.",
                        minValue, maxValue);
                default:
                    throw new ArgumentOutOfRangeException(nameof(problemType), Resources.ThisProblemTypeIsNotHandled);
            }
        }

        /// <summary>
        /// Same clear, add, raise flow, but it branches on IsInvalid rather than IsValid, and it is
        /// public.
        /// </summary>
        public bool HandelTotalVolumeValidation<T>(Expression<Func<T>> propertyExpression,
            VolumeValidationResult validationResult)
        {
            if (validationResult == null)
            {
                throw new ArgumentNullException(nameof(validationResult));
            }

            var isValid = true;
            CleanPropertyErrors(propertyExpression);

            if (validationResult.IsInvalid)
            {
                CreateTotalVolumeValidationError(propertyExpression, validationResult);
                isValid = false;
            }

            OnPropertyErrorsChanged(propertyExpression);
            return isValid;
        }

        private void CreateTotalVolumeValidationError<T>(Expression<Func<T>> propertyExpression,
            VolumeValidationResult validationResult)
        {
            if (validationResult == null)
            {
                throw new ArgumentNullException(nameof(validationResult));
            }

            if (!validationResult.IsInvalid)
            {
                return;
            }

            var errorString = CreateVolumeValidationErrorMessage(validationResult);

            AddValidationError(propertyExpression, errorString);
        }

        /// <summary>
        /// Puts the result's current volume and its allowed range into a message chosen by the
        /// volume problem type. SyntaxError leaves out the current volume and shows only the
        /// bounds.
        /// </summary>
        public static string CreateVolumeValidationErrorMessage(VolumeValidationResult validationResult)
        {
            switch (validationResult.VolumeValidationProblemType)
            {
                case VolumeValidationProblemType.VolumeTooHigh:
                    return string.Format(CultureInfo.CurrentCulture,
                        "The flow rate or contact time must be changed because " +
                        "the required injection volume (flow rate * contact time / 60) is too high. Current volume: {0}, it must be in the range {1} - {2}",
                        validationResult.Volume, validationResult.MinVolume,
                        validationResult.MaxVolume);
                case VolumeValidationProblemType.VolumeTooLow:
                    return string.Format(CultureInfo.CurrentCulture,
                        "The flow rate or contact time must be changed because " +
                        "the required injection volume (flow rate * contact time / 60) is too low. Current volume: {0}, it must be in the range {1} - {2}",
                        validationResult.Volume, validationResult.MinVolume,
                        validationResult.MaxVolume);
                case VolumeValidationProblemType.MixVolumeTooHigh:
                    return string.Format(CultureInfo.CurrentCulture,
                        "The flow rate or contact time must be changed because " +
                        "the required mix volume (flow rate * contact time / 60) is too high. Current volume: {0}, it must be in the range {1} - {2}",
                        validationResult.Volume, validationResult.MinVolume,
                        validationResult.MaxVolume);
                case VolumeValidationProblemType.MixVolumeTooLow:
                    return string.Format(CultureInfo.CurrentCulture,
                        "The flow rate or contact time must be changed because " +
                        "the required mix volume (flow rate * contact time / 60) is too low. Current volume: {0}, it must be in the range {1} - {2}",
                        validationResult.Volume, validationResult.MinVolume,
                        validationResult.MaxVolume);
                case VolumeValidationProblemType.TotalVolumeTooHigh:
                    return string.Format(CultureInfo.CurrentCulture,
                        "The flow rate or one of the contact times must be changed because " +
                        "the required total volume\n((analyte contact time + pre-analyte contatct time + post-analyte contact time) * flow rate)/ 60)\nis too high. Current volume: {0}, it must be in the range {1} - {2}",
                        validationResult.Volume, validationResult.MinVolume,
                        validationResult.MaxVolume);
                case VolumeValidationProblemType.TotalVolumeTooLow:
                    return string.Format(CultureInfo.CurrentCulture,
                        "The flow rate or one of the contact times must be changed because " +
                        "the required total volume\n" +
                        "((analyte contact time + pre-analyte contatct time + post-analyte contact time) * flow rate)/ 60)\n" +
                        "is too low. Current volume: {0}, it must be in the range {1} - {2}",
                        validationResult.Volume, validationResult.MinVolume,
                        validationResult.MaxVolume);
                case VolumeValidationProblemType.SyntaxError:
                    return string.Format(CultureInfo.CurrentCulture,
                        "Could not calclate volume do to incorrect values. Min volume {0}, max volume {1}.", validationResult.MinVolume,
                        validationResult.MaxVolume);
                default:
                    // Any other volume problem type throws, naming validationResult as the
                    // argument.
                    throw new ArgumentOutOfRangeException(nameof(validationResult), Resources.ThisProblemTypeIsNotHandled);
            }
        }



        /// <summary>
        /// Appends to the end of the property's list, creating the list if needed. It does not
        /// raise ErrorsChanged; callers such as the Handle* methods raise it afterwards.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected void AddValidationError<T>(Expression<Func<T>> propertyExpression, string errorDescription)
        {
            PropertyErrors(propertyExpression).Add(errorDescription);
        }

        /// <summary>
        /// Get-or-create lookup, so AddValidationError never has to check whether the property
        /// already has a list.
        /// </summary>
        private Collection<string> PropertyErrors<T>(Expression<Func<T>> propertyExpression)
        {
            var propertyName = ExtractNameFromProperty(propertyExpression);

            if (!_propErrors.TryGetValue(propertyName, out var errorList))
            {
                errorList = new Collection<string>();
                _propErrors.Add(propertyName, errorList);
            }
            return errorList;
        }

        /// <summary>
        /// Empties the list but keeps the key and raises no event, which lets Handle* methods
        /// rebuild the list before notifying once.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected void CleanPropertyErrors<T>(Expression<Func<T>> propertyExpression)
        {
            var name = ExtractNameFromProperty(propertyExpression);
            if (_propErrors.TryGetValue(name, out var errorList))
            {
                errorList.Clear();
            }
        }

        /// <summary>
        /// Clears and notifies in one step. The *IsVariable and *AsHidden helpers use it when a
        /// field's errors must disappear from the view.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected void CleanAndRaisePropertyErrors<T>(Expression<Func<T>> propertyExpression)
        {
            CleanPropertyErrors(propertyExpression);
            OnPropertyErrorsChanged(propertyExpression);
        }

        /// <summary>
        /// String counterpart of the Handle* flow: clear, add one message if invalid, raise
        /// ErrorsChanged, return validity.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected bool HandleStringValidation<T>(Expression<Func<T>> propertyExpression,
            StringValidationResult validationResult)
        {
            if (validationResult == null)
            {
                throw new ArgumentNullException(nameof(validationResult));
            }

            var isValid = true;
            CleanPropertyErrors(propertyExpression);

            if (!validationResult.IsValid)
            {
                CreateStringValidationError(propertyExpression, validationResult);
                isValid = false;
            }

            OnPropertyErrorsChanged(propertyExpression);
            return isValid;
        }

        /// <summary>
        /// The message passes through two overridable steps, so a subclass can change wording using
        /// the whole result or only the problem type and lengths.
        /// </summary>
        protected void CreateStringValidationError<T>(Expression<Func<T>> propertyExpression,
            StringValidationResult validationResult)
        {
            if (validationResult.IsValid)
            {
                return;
            }

            var errorString = CreateStringValidationErrorMessageFromValidationResult(validationResult);

            AddValidationError(propertyExpression, errorString);
        }

        protected virtual string CreateStringValidationErrorMessageFromValidationResult(StringValidationResult validationResult)
        {
            return CreateStringValidationErrorMessageProtected(validationResult.ValidationProblem,
                validationResult.MinLength, validationResult.MaxLength);
        }

        protected virtual string CreateStringValidationErrorMessageProtected(StringValidationProblemType problemType,
            int minLength,
            int maxLength)
        {
            return CreateStringValidationErrorMessage(problemType, minLength, maxLength);
        }

        /// <summary>
        /// TooShort reports both bounds, and TooLong reports only the maximum. For example, TooLong
        /// with maxLength 50 gives "String is too long. Maximum number of characters is 50." Any
        /// other type throws ArgumentOutOfRangeException.
        /// </summary>
        internal static string CreateStringValidationErrorMessage(StringValidationProblemType problemType, int minLength, int maxLength)
        {
            switch (problemType)
            {
                case StringValidationProblemType.TooShort:
                    return string.Format(CultureInfo.CurrentCulture, "Empty string is not allowed. It must have between {0} and {1} characters.", minLength, maxLength);
                case StringValidationProblemType.TooLong:
                    return string.Format(CultureInfo.CurrentCulture, "String is too long. Maximum number of characters is {0}.", maxLength);
                case StringValidationProblemType.InvalidCharacters:
                    return string.Format(CultureInfo.CurrentCulture, "String contains characters that are not allowed such as \"");
                default:
                    throw new ArgumentOutOfRangeException(nameof(problemType), Resources.ThisProblemTypeIsNotHandled);
            }
        }

        /// <summary>
        /// Resolves the lambda to a property name and then uses the string lookup.
        /// </summary>
        public IEnumerable GetErrors<T>(Expression<Func<T>> propertyExpression)
        {
            var propertyName = ExtractNameFromProperty(propertyExpression);
            return GetErrors(propertyName);
        }

        /// <summary>
        /// Returns null for a null name or for a property that has never had errors. Otherwise it
        /// returns the stored collection itself, so later Clean or Add calls change what the caller
        /// holds.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (propertyName == null)
            {
                return null;
            }
            _propErrors.TryGetValue(propertyName, out Collection<string> errors);
            return errors;
        }

        /// <summary>
        /// True when any property's list holds at least one message; lists emptied by
        /// CleanPropertyErrors don't count.
        /// </summary>
        public virtual bool HasErrors => _propErrors?.Values.FirstOrDefault(r => r.Count > 0) != null;

        /// <summary>
        /// Raised only through OnPropertyErrorsChanged, carrying the property name. AddError,
        /// RemoveError, AddValidationError and CleanPropertyErrors do not raise it on their own.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected void OnPropertyErrorsChanged<T>(Expression<Func<T>> propertyExpression)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(ExtractNameFromProperty(propertyExpression)));
        }

        /// <summary>
        /// Accepts only a lambda whose body reads an instance property, and returns just the last
        /// member's name. For example, () =&gt; FlowRate gives "FlowRate" and () =&gt;
        /// FlowRate.Length gives "Length". A method call, a field, a static property, or a body
        /// wrapped in a conversion (such as an int property read as Func&lt;object&gt;) throws
        /// ArgumentException.
        /// </summary>
        public static string ExtractNameFromProperty<T>(Expression<Func<T>> propertyExpression)
        {
            if (!(propertyExpression.Body is MemberExpression memberExpression))
            {
                throw new ArgumentException("The expression is not a member access expression.", nameof(propertyExpression));
            }

            if (!(memberExpression.Member is PropertyInfo member))
            {
                throw new ArgumentException("The member access expression does not access a property.", nameof(propertyExpression));
            }

            var getMethod = member.GetGetMethod(true);
            if (getMethod.IsStatic)
            {
                throw new ArgumentException("The referenced property is a static property.", nameof(propertyExpression));
            }

            return memberExpression.Member.Name;
        }

        /// <summary>
        /// Invalid puts the custom message at the front of the property's list; valid deletes the
        /// property's entry entirely. Neither path raises ErrorsChanged.
        /// </summary>
        protected void SetValueValidCustomErrorMessage<T>(Expression<Func<T>> propertyExpression, bool valueIsValid,
            string errorMessage)
        {
            if (!valueIsValid)
            {
                AddError(propertyExpression, errorMessage);
                return;
            }
            RemoveError(propertyExpression);
        }

        /// <summary>
        /// Inserts at index 0 so the newest custom message comes first, or creates a one-item list
        /// when the property has none.
        /// </summary>
        public void AddError<T>(Expression<Func<T>> propertyExpression, string error)
        {
            var name = ExtractNameFromProperty(propertyExpression);
            if (_propErrors.ContainsKey(name))
            {
                _propErrors[name].Insert(0, error);
                return;
            }
            _propErrors.Add(name, new Collection<string> { error });
        }

        /// <summary>
        /// Deletes the key, so GetErrors returns null for this property afterwards instead of an
        /// empty list.
        /// </summary>
        public void RemoveError<T>(Expression<Func<T>> propertyExpression)
        {
            var name = ExtractNameFromProperty(propertyExpression);
            if (_propErrors.ContainsKey(name))
            {
                _propErrors.Remove(name);
            }
        }

        /// <summary>
        /// Overload that falls back to 0 when the text does not parse.
        /// </summary>
        protected void SetViewModelIntProperty(string newValue, out string viewModelVariable,
            Expression<Func<string>> viewModelProperty,
            Action<int> modelSetProperty, Func<string, DoubleValidationResult> validationLimits, bool shallValidate)
        {
            SetViewModelIntProperty(newValue, out viewModelVariable, viewModelProperty, modelSetProperty, validationLimits, shallValidate, 0);
        }

        /// <summary>
        /// The raw text is stored before anything else, so the view keeps exactly what was typed.
        /// Validation uses a DoubleValidationResult even for integers, and the model setter is
        /// called whether or not validation passed. Parsing allows no decimal point, so "12" gives
        /// 12 while "1.5" or "abc" give errorValue.
        /// </summary>
        protected void SetViewModelIntProperty(string newValue, out string viewModelVariable,
            Expression<Func<string>> viewModelProperty,
            Action<int> modelSetProperty, Func<string, DoubleValidationResult> validationLimits, bool shallValidate, int errorValue)
        {
            viewModelVariable = newValue;
            if (shallValidate)
            {
                HandleDoubleValidation(viewModelProperty, validationLimits(newValue));
            }

            if (!int.TryParse(newValue, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowExponent | NumberStyles.AllowTrailingWhite, CultureInfo.CurrentCulture, out var newValueInt))
            {
                newValueInt = errorValue;
            }
            modelSetProperty(newValueInt);
            RaisePropertyChanged(viewModelProperty);
        }

        /// <summary>
        /// Same order as the integer version: store the text, validate if asked, parse with the
        /// current culture, set the model, notify. Text that does not parse reaches the model as 0.
        /// </summary>
        protected void SetViewModelDoubleProperty(string newValue, out string viewModelVariable,
            Expression<Func<string>> viewModelProperty,
            Action<double> modelSetProperty, Func<string, DoubleValidationResult> validationLimits, bool shallValidate = true)
        {
            viewModelVariable = newValue;
            if (shallValidate)
            {
                HandleDoubleValidation(viewModelProperty, validationLimits(newValue));
            }

            if (!double.TryParse(newValue,
                NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite |
                NumberStyles.AllowExponent | NumberStyles.AllowThousands | NumberStyles.AllowTrailingSign |
                NumberStyles.AllowTrailingWhite, CultureInfo.CurrentCulture, out var newValueDouble))
            {
                newValueDouble = 0;
            }
            modelSetProperty(newValueDouble);
            RaisePropertyChanged(viewModelProperty);
        }

        /// <summary>
        /// The literal text "null" and any text that does not parse both set the model to null. For
        /// example, "" gives null and "2.5" gives 2.5 under a culture that uses '.' as its decimal
        /// separator.
        /// </summary>
        protected void SetViewModelNullableDoubleProperty(string newValue, out string viewModelVariable,
            Expression<Func<string>> viewModelProperty,
            Action<double?> modelSetProperty, Func<string, NullableDoubleValidationResult> validationLimits,
            bool shallValidate)
        {
            viewModelVariable = newValue;
            if (shallValidate)
            {
                HandleNullableDoubleValidation(viewModelProperty, validationLimits(newValue));
            }

            double? newValueDouble = null;
            if (newValue != "null" && double.TryParse(newValue,
                    NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite |
                    NumberStyles.AllowExponent | NumberStyles.AllowThousands | NumberStyles.AllowTrailingSign |
                    NumberStyles.AllowTrailingWhite, CultureInfo.CurrentCulture, out var parsedValue))
            {
                newValueDouble = parsedValue;
            }

            modelSetProperty(newValueDouble);
            RaisePropertyChanged(viewModelProperty);
        }

        /// <summary>
        /// The view-model field keeps the untrimmed text. Only the value sent to the model is
        /// trimmed when trimValueSatToModel is set, and a null value stays null.
        /// </summary>
        protected void SetViewModelStringProperty(string newValue, out string viewModelVariable,
            Expression<Func<string>> viewModelProperty,
            Action<string> modelSetProperty, Func<string, StringValidationResult> validationLimits, bool shallValidate,
            bool trimValueSatToModel)
        {
            viewModelVariable = newValue;
            if (shallValidate)
            {
                HandleStringValidation(viewModelProperty, validationLimits(newValue));
            }
            modelSetProperty(trimValueSatToModel ? newValue?.Trim() : newValue);
            RaisePropertyChanged(viewModelProperty);
        }

        /// <summary>
        /// When isChecked is true, the property's errors are cleared and announced. In every case
        /// the property on viewModel is then set to an empty string through reflection, so its
        /// setter runs.
        /// </summary>
        protected void SetViewModelStringPropertyIsVariable(bool isChecked,
            Expression<Func<string>> viewModelProperty, object viewModel)
        {
            if (isChecked)
            {
                CleanAndRaisePropertyErrors(viewModelProperty);
            }

            SetStringPropertyValue(viewModel, viewModelProperty, String.Empty);
        }

        /// <summary>
        /// Sets the property named by the lambda on target, which may be an object other than this.
        /// It silently does nothing when the lambda is not a member access or the member is not a
        /// property.
        /// </summary>
        private static void SetStringPropertyValue(object target, Expression<Func<string>> memberLamda, string value)
        {
            if (!(memberLamda.Body is MemberExpression memberSelectorExpression))
            {
                return;
            }

            var property = memberSelectorExpression.Member as PropertyInfo;
            if (property != null)
            {
                property.SetValue(target, value, null);
            }
        }

        /// <summary>
        /// Like the string version, but writes "0" so the text still parses as a number.
        /// </summary>
        protected void SetViewModelIntPropertyIsVariable(bool isChecked,
            Expression<Func<string>> viewModelProperty, object viewModel)
        {
            if (isChecked)
            {
                CleanAndRaisePropertyErrors(viewModelProperty);
            }
            SetStringPropertyValue(viewModel, viewModelProperty, "0");
        }

        /// <summary>
        /// When checked, clears and announces errors for both properties and returns without
        /// changing any value. Only the unchecked case writes "0" to the main property.
        /// </summary>
        protected void SetViewModelIntWithDependentPropertyIsVariable(bool isChecked,
            Expression<Func<string>> viewModelProperty, Expression<Func<string>> dependentViewModelProperty, object viewModel)
        {
            if (isChecked)
            {
                CleanAndRaisePropertyErrors(viewModelProperty);
                CleanAndRaisePropertyErrors(dependentViewModelProperty);
                return;
            }
            SetStringPropertyValue(viewModel, viewModelProperty, "0");
        }

        /// <summary>
        /// When hidden, the property's errors are cleared and announced. When visible, the lambda
        /// is compiled and invoked to read the current text, which is written back through the
        /// setter so whatever the setter does runs again.
        /// </summary>
        protected void SetViewModelStringPropertyAsHidden(bool isVisible,
            Expression<Func<string>> viewModelProperty, object viewModel)
        {
            if (!isVisible)
            {
                CleanAndRaisePropertyErrors(viewModelProperty);
                return;
            }
            SetStringPropertyValue(viewModel, viewModelProperty, ((viewModelProperty.Compile().Invoke())));
        }

        /// <summary>
        /// Standard dispose pattern: releases through the virtual overload, then tells the runtime
        /// that no finalizer call is needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds no resources of its own and only records the flag; subclasses override this to
        /// release theirs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
        }
    }
}
