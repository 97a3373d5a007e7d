/*
 * Five boundary value types valued 0 to 4; Undefined is 0 and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot
{
    public enum BoundaryValueTypeDal
    {
        Undefined,
        Response,
        StandardDeviation,
        BindingLevel,
        PercentWithoutBindingBehaviorMarkerAboveCutOff
    }
}
