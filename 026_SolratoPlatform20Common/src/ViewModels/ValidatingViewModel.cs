using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.ViewModels
{
    /// <summary>
    /// This class is for validation error management
    /// Any class that needs validation of their properties is derived from this class
    /// </summary>
    public class ValidatingViewModel : PropertyChangedNotifier, IDataErrorInfo, IDisposable
    {
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Its okay")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required, its okay")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Required, its okay")]
        private Dictionary<string, string> Errors { get; set; }
        private bool _disposed;

        /// <summary>
        /// Protected constructor
        /// </summary>
        protected ValidatingViewModel()
        {
            Errors = new Dictionary<string, string>();
        }

        /// <summary>
        /// This function is used to tell if any error exists
        /// </summary>
        public bool HaveError
        {
            // Errors is null after disposal, so this member and the other error members must not
            // be used then.
            get { return Errors.Any(); }
        }

        /// <summary>
        /// This function calls returns the whole error string
        /// </summary>
        public string Error
        {
            get
            {
                string errors = string.Empty;

                // Every message is followed by a new line. With no errors the result is an empty
                // string.
                foreach (KeyValuePair<string, string> pair in Errors)
                {
                    errors += pair.Value + Environment.NewLine;
                }

                return errors;
            }
        }

        /// <summary>
        /// This function returns the error string of the
        /// property provided
        /// </summary>
        /// <param name="columnName"></param>
        public string this[string columnName]
        {
            get
            {
                // Returning null tells WPF that the property has no error.
                if (Errors.ContainsKey(columnName))
                {
                    // Joining a single element returns just the stored message.
                    return string.Join(Environment.NewLine, new string[] { Errors[columnName] });
                }
                return null;
            }
        }

        /// <summary>
        /// This function adds the provided error to the dictionary
        /// </summary>
        public void AddError(string propertyName, string error)
        {
            // A second error for the same property replaces the first. A later passing check on
            // that name also removes an error set by an earlier failing one.
            if (Errors.ContainsKey(propertyName))
            {
                Errors[propertyName] = error;
                return;
            }

            Errors.Add(propertyName, error);
        }

        /// <summary>
        /// This function removes the error of the provided property from
        /// the error dictionary
        /// </summary>
        public void RemoveError(string propertyName)
        {
            if (Errors.ContainsKey(propertyName))
            {
                Errors.Remove(propertyName);
            }
        }

        /// <summary>
        /// Both bounds are inclusive. For example, with min 0 and max 10 the value 10 passes, and
        /// 10.5 fails with "Must be a number between" followed by min, max and the unit.
        /// </summary>
        protected bool IsDoubleValid(string propertyName, double min, double max, double value, string unit)
        {
            if (value > max || value < min)
            {
                AddError(propertyName, "Must be a number between " + FormatDouble(min) + " - " + FormatDouble(max) + " " + unit);
                return false;
            }
            RemoveError(propertyName);
            return true;
        }

        protected bool IsIntValid(string propertyName, int min, int max, int value, string unit)
        {
            if (value > max || value < min)
            {
                AddError(propertyName, "Must be an integer between " + FormatInteger(min) + " - " + FormatInteger(max) + " " + unit);

                return false;
            }
            RemoveError(propertyName);
            return true;
        }

        protected bool IsNotNumber(string propertyName, double number, double value, string unit)
        {
            if (number.Equals(value))
            {
                // The number uses default ToString here, not the three-significant-digit format
                // used in the range messages.
                AddError(propertyName, "Must not be equal to " + number + " " + unit);

                return false;
            }
            RemoveError(propertyName);
            return true;
        }

        /// <summary>
        /// Validates that a string is not empty.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected bool IsStringValid(string propertyName, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                AddError(propertyName, "Cannot be empty");
                return false;
            }
            RemoveError(propertyName);
            return true;
        }

        /// <summary>
        /// Checks if the string length exceeds the max Length
        /// </summary>
        /// <param name="propertyName">String length is checked for this property name, if required</param>
        /// <param name="textToCheck">Text to check</param>
        /// <param name="maxLength">Max allowed length</param>
        /// <returns>Returns true if length exceeds</returns>
        protected bool StringLengthExceeds(string propertyName, string textToCheck, int maxLength)
        {
            // Null text throws instead of being recorded as an error.
            if (textToCheck == null)
            {
                throw new ArgumentNullException("textToCheck");
            }
            // Returns false, and records the error, when the text is longer than maxLength. A
            // length equal to maxLength passes.
            if (textToCheck.Length > maxLength)
            {
                AddError(propertyName, string.Format(CultureInfo.CurrentCulture, "Length cannot exceed {0}", maxLength));
                return false;
            }
            RemoveError(propertyName);
            return true;
        }

        /// <summary>
        /// Sets the error for the properyname based on the logic and provides the custom message else removes it
        /// </summary>
        /// <param name="propertyName">Proprty name to which the error corresponds</param>
        /// <param name="valueIsValid">Validation Logic</param>
        /// <param name="errorMessage">Custom Error Message</param>
        protected void SetValueValidCustomErrorMessage(string propertyName, bool valueIsValid, string errorMessage)
        {
            if (!valueIsValid)
            {
                AddError(propertyName, errorMessage);
            }
            else
            {
                RemoveError(propertyName);
            }
        }

        protected static string FormatDouble(double input)
        {
            return Formatter.WithThreeSignificantDigits(input);
        }
        protected static string FormatInteger(int input)
        {
            return Formatter.FormatInteger(input);
        }

        public static string FormatDate(DateTime date)
        {
            return Formatter.FormatDate(date);
        }
        /// <summary>
        /// Only parts greater than zero are written. Zero or negative spans give an empty string,
        /// and milliseconds are dropped. For example, 1 day, 0 hours, 5 min and 3 sec gives "1 days
        /// 5 min 3 sec", while 2 hours exactly gives "2 hours " with a trailing space.
        /// </summary>
        public static string FormatTimeSpan(TimeSpan timeSpan)
        {
            StringBuilder result;
            result = new StringBuilder();
            if (timeSpan.Days > 0)
            {
                result.Append(timeSpan.Days.ToString() + " days ");
            }
            if (timeSpan.Hours > 0)
            {
                result.Append(timeSpan.Hours.ToString() + " hours ");
            }
            if (timeSpan.Minutes > 0)
            {
                result.Append(timeSpan.Minutes.ToString() + " min ");
            }
            if (timeSpan.Seconds > 0)
            {
                result.Append(timeSpan.Seconds.ToString() + " sec");
            }

            return result.ToString();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) 
                return;

            // The dictionary is cleared and released only on explicit disposal, never from a
            // finalizer.
            if (disposing && Errors != null)
            {
                Errors.Clear();
                Errors = null;
            }

            _disposed = true;
        }
    }
}
