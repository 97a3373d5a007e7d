/*
 * Kinds of boundary value numbered from 0, with Undefined as the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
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
