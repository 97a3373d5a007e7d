using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    /// <summary>
    /// Unlike the name helper, an all-whitespace purpose becomes an empty string rather than null.
    /// </summary>
    public static class ClassificationPurposeHelper
    {
        /// <summary>
        /// Trim leading and trailing whitespace of <paramref name="userDefinedPurpose"/>.
        /// Returns <see langword="null"/> if <paramref name="userDefinedPurpose"/> is <see langword="null"/>.
        /// </summary>
        [return: NotNullIfNotNull("userDefinedPurpose")]
        public static string? Trim(string? userDefinedPurpose)
        {
            // Null passes through as null; "  x " becomes "x".
            return userDefinedPurpose?.Trim();
        }
    }
}
