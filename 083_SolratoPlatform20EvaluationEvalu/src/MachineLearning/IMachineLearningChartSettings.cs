namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning
{
    /// <summary>
    /// Settings for charts connected to machine learning settings.
    /// </summary>
    public interface IMachineLearningChartSettings : IMachineLearningAvailability
    {
        /// <summary>
        /// Gets a value indicating whether reference curves should be shown or not.
        /// </summary>
        /// <returns>True if reference curves should be shown, otherwise false</returns>
        bool ShowReferenceCurves { get; }

        /// <summary>
        /// Gets a value indicating whether ghost curves should be shown or not.
        /// </summary>
        /// <returns>True if ghost curves should be shown, otherwise false</returns>
        bool ShowGhostCurves { get; }
    }
}
