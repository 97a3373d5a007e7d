namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveSubtraction
{
    /// <summary>
    /// NoSubtraction is 0, so an unset mode subtracts nothing.
    /// </summary>
    public enum CurveSubtractionModeDal
    {
        NoSubtraction,
        SubtractBlankDefinition,
        SubtractCycle
    }
}
