/*
 * Immutable value describing a classification's predefined name, optional purpose, read-only flag
 * and display index, with value equality over all four fields. Strings are compared ordinally, so
 * "Binding" and "binding" are different values, and the hash combines the same four fields, so
 * equal values always hash equally.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    /// <summary>
    /// Describes the name and purpose as they are stored in the prediction model and referenced in the prediction results and bacthes.
    /// </summary>
    internal readonly struct ClassificationNameAndPurposeInfo : IEquatable<ClassificationNameAndPurposeInfo>
    {
        public string PredefinedName { get; }

        [AllowNull]
        public string Purpose { get; }

        /// <summary>
        /// True, if the name is locked
        /// </summary>
        public bool IsReadOnly { get; }

        /// <summary>
        /// Index just for display purposes
        /// </summary>
        public int CompareIndex { get; }

        public ClassificationNameAndPurposeInfo(string predefinedName, [AllowNull] string purpose, bool isReadOnly, int compareIndex)
        {
            PredefinedName = predefinedName;
            Purpose = purpose;
            IsReadOnly = isReadOnly;
            CompareIndex = compareIndex;
        }

        public bool Equals(ClassificationNameAndPurposeInfo other)
        {
            // Ordinal comparison is case-sensitive and treats two null purposes as equal.
            return string.Equals(PredefinedName, other.PredefinedName, StringComparison.Ordinal)
                   && string.Equals(Purpose, other.Purpose, StringComparison.Ordinal)
                   && Equals(IsReadOnly, other.IsReadOnly)
                   && Equals(CompareIndex, other.CompareIndex);
        }

        public override bool Equals(object? obj)
        {
            return obj is ClassificationNameAndPurposeInfo info && Equals(info);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the repeated multiplication wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                // PredefinedName is null in a default instance of the struct, so it is
                // null-guarded like Purpose.
                var hashCode = PredefinedName != null ? PredefinedName.GetHashCode() : 0;
                // The running hash is multiplied before each XOR, so swapping two field values
                // usually gives a different hash.
                hashCode = (hashCode * 397) ^ (Purpose != null ? Purpose.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ IsReadOnly.GetHashCode();
                hashCode = (hashCode * 397) ^ CompareIndex.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            // CurrentCulture formats the values for the current user's culture.
            return string.Format(CultureInfo.CurrentCulture, "PredefinedName={0} Purpose={1} IsReadOnly={2} CompareIndex={3}", PredefinedName, Purpose, IsReadOnly, CompareIndex);
        }
    }
}
