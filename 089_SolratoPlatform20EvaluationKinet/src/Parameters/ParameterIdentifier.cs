using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters
{
    /// <summary>
    /// Class to uniquely identify a parameter
    /// </summary>
    public class ParameterIdentifier
    {
        /// <summary>
        /// Gets the underlying entity.
        /// </summary>
        private ParameterIdentifierEntity Entity { get; }

        /// <summary>
        /// Gets the key
        /// </summary>
        public string Key
        {
            get
            {
                return Entity.Key;
            }
        }

        /// <summary>
        /// Gets the parameter name
        /// </summary>
        public string ParameterName
        {
            get
            {
                return Entity.ParameterName;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterIdentifier"/> class.
        /// </summary>
        /// <param name="entity">
        /// The underlying entity.
        /// </param>
        public ParameterIdentifier(ParameterIdentifierEntity entity)
        {
            Entity = entity;
        }

        private string KeyOrEmpty
        {
            get
            {
                // A null key and an empty key compare as equal.
                return Key ?? string.Empty;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as ParameterIdentifier;
            // The comparison is ordinal and case-sensitive. ParameterName is compared as is, so
            // two null names are equal.
            return other != null &&
                   string.Equals(KeyOrEmpty, other.KeyOrEmpty, StringComparison.Ordinal) &&
                   string.Equals(ParameterName, other.ParameterName, StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // This is consistent with Equals: a null or empty key contributes nothing, otherwise
            // the hash is taken over "Key:Name". A null ParameterName concatenates as empty.
            return ((string.IsNullOrEmpty(Key) ? string.Empty : (Key + ":")) + ParameterName).GetHashCode();
        }
    }
}
