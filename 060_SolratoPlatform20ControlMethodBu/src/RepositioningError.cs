/*
 * Holds the outcome of a repositioning check as a value. A null, empty or whitespace message means
 * success, and anything else is the error text. Strings convert implicitly, so checks can return a
 * literal message or NoError.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public readonly struct RepositioningError : IEquatable<RepositioningError>
    {
        public static RepositioningError NoError { get; } = new RepositioningError(null);

        private readonly string _message;

        public RepositioningError(string message)
        {
            _message = message;
        }

        /// <summary>
        /// Null becomes "", so callers never receive null.
        /// </summary>
        public string Error => _message ?? "";

        public bool IsError => !string.IsNullOrWhiteSpace(_message);


        public override bool Equals(object obj)
        {
            return obj is RepositioningError error && Equals(error);
        }

        /// <summary>
        /// Compares the normalised text, so null, "", NoError and default(RepositioningError) are
        /// all equal. "  " differs from "" even though neither is an error.
        /// </summary>
        public bool Equals(RepositioningError other)
        {
            return Error == other.Error &&
                   IsError == other.IsError;
        }

        /// <summary>
        /// Mixes the two values that Equals compares, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1974462010;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Error);
            hashCode = hashCode * -1521134295 + IsError.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(RepositioningError left, RepositioningError right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RepositioningError left, RepositioningError right)
        {
            return !(left == right);
        }

        public static implicit operator RepositioningError(string errorMessage) => new RepositioningError(errorMessage);
    }
}
