namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    /// <summary>
    /// Normalization mode regarding zero position.
    /// </summary>
    public enum CurveNormalizationZeroMode
    {
        /// <summary>
        /// Chooses whether normalization reuses the alignment zero point or uses its own.
        /// </summary>
        SameZeroAsAlignment,
        SeparateZero
    }
}
