using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    /// <summary>
    /// Normalizes user-defined names so that blank input is stored as no name at all.
    /// </summary>
    public static class ClassificationNameHelper
    {
        /// <summary>
        /// Trim leading and trailing whitespace of <paramref name="userDefinedName"/>.
        /// Returns <see langword="null"/> if result is empty string.
        /// </summary>
        [return: MaybeNull]
        public static string Trim(string userDefinedName)
        {
            // Null, empty and whitespace-only input all give null, e.g. "  " becomes null while "
            // A " becomes "A".
            if (string.IsNullOrWhiteSpace(userDefinedName))
            {
                return null;
            }

            return userDefinedName.Trim();
        }
    }
}
