namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram.CurveSubtraction
{
    /// <summary>
    /// NoSubtraction is 0, so an unset mode reads as no subtraction.
    /// </summary>
    public enum CurveSubtractionModeDal
    {
        NoSubtraction,
        /// <summary>
        /// Channel cycle specific BlankDefinition based curve
        /// </summary>
        SubtractBlankDefinition,
        /// <summary>
        /// Cycle based entire (complete cycle) subtraction.
        /// </summary>
        SubtractCycle,
    }
}
