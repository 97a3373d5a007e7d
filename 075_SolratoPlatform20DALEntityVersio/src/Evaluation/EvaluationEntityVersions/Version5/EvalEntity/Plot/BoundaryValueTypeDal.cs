/*
 * Kind of boundary value: response, standard deviation, binding level, or a percentage figure;
 * Undefined is zero.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot
{
    public enum BoundaryValueTypeDal
    {
        Undefined,
        Response,
        StandardDeviation,
        BindingLevel,
        PercentWithoutBindingBehaviorMarkerAboveCutOff,
    }
}
