/*
 * Picks how curves are subtracted: no subtraction at 0 (the default), a blank definition at 1, or
 * another cycle at 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveSubtraction
{
    public enum CurveSubtractionModeDal
    {
        NoSubtraction,
        SubtractBlankDefinition,
        SubtractCycle
    }
}
