using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers
{
    /// <summary>
    /// Provides all code analysis suppression justifications
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal static class CodeAnalysisSuppressionJustification
    {
        /// <summary>
        /// The warning1006 (Method is abstract, is externally visible or is a constructor).
        /// </summary>
        public const string
            Warning1006 = "The usage is easy to understand and the Task type is required by async/await.";
    }
}
