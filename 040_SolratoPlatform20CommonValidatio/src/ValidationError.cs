/*
 * Value type for one validation failure, made of a category and a message and compared by both.
 * Constructors without a category use the empty string, and FormattableString messages are
 * formatted with the invariant culture. ValidationErrors provides the shared empty NoErrors
 * sequence that validators return on success and that aggregation detects by reference.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public readonly struct ValidationError : IEquatable<ValidationError>
    {
        public ValidationError(string message)
            : this("", message)
        {
        }

        public ValidationError(FormattableString message)
            : this("", message)
        {
        }

        public ValidationError(string category, FormattableString message)
            : this(category, FormattableString.Invariant(message))
        {
        }

        /// <summary>
        /// Every other constructor and both implicit conversions end here, where a null category or
        /// message is rejected.
        /// </summary>
        public ValidationError(string category, string message)
        {
            Category = category ?? throw new ArgumentNullException(nameof(category));
            Message = message ?? throw new ArgumentNullException(nameof(message));
        }

        /// <summary>
        /// The default struct bypasses the constructors, so Category and Message are both null, and
        /// ToString shows it as &lt;No Error&gt;.
        /// </summary>
        public static ValidationError NoError => new ValidationError();

        public string Category { get; }
        public string Message { get; }

        public static implicit operator ValidationError(string error)
        {
            return new ValidationError("", error);
        }

        public override bool Equals(object? obj)
        {
            if (obj is ValidationError error)
            {
                return Equals(error);
            }

            return false;
        }

        public bool Equals(ValidationError other)
        {
            // Ordinal string equality on both fields; two NoError values are equal because null ==
            // null holds for each field.
            return Category == other.Category && Message == other.Message;
        }

        public override int GetHashCode()
        {
            // Combines both string hashes in unchecked arithmetic so that overflow wraps instead
            // of throwing; a null field hashes as zero through the default comparer.
            unchecked
            {
                return (993837757 * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Category)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Message);
            }
        }

        public override string ToString()
        {
            if (Category == null)
            {
                return "<No Error>";
            }

            // An empty category prints only the message; otherwise category "Input" and message
            // "Too low" print as Input: 'Too low'.
            if (string.IsNullOrEmpty(Category))
            {
                return Message;
            }

            return Category + ": '" + Message + "'";
        }

        public ValidationError WithCategory(string category)
        {
            // Returns a new value with the same message; a null category throws through the main
            // constructor.
            return new ValidationError(category, Message);
        }

        public static bool operator ==(ValidationError left, ValidationError right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ValidationError left, ValidationError right)
        {
            return !(left == right);
        }

        public static implicit operator ValidationError(FormattableString error) => new ValidationError("", error);
    }

    [PublicAPI]
    public static class ValidationErrors
    {
        public static System.Collections.Generic.IEnumerable<ValidationError> NoErrors { get; } =
            System.Linq.Enumerable.Empty<ValidationError>();

        public static System.Collections.Generic.IEnumerable<ValidationError> ErrorsFromMessages(params string[] messages)
        {
            // Select is lazy, so a new ValidationError is built for each message on every
            // enumeration.
            return System.Linq.Enumerable.Select(messages, msg => new ValidationError(msg));
        }

        public static System.Collections.Generic.IEnumerable<ValidationError> ErrorsFromMessages(params FormattableString[] messages)
        {
            return System.Linq.Enumerable.Select(messages, msg => new ValidationError(msg));
        }
    }
}
