namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// Defines the strategy how the reference sensorgram for each analyte curve sensorgram is chosen.
    /// </summary>
    public enum ReferenceSubtractionStrategy
    {
        /// <summary>
        /// Use the nearest consecutive preceding from the run
        /// </summary>
        NearestConsecutivePreceding,
        /// <summary>
        /// Use all preceding from the run
        /// </summary>
        AllPreceding,
    }
}
