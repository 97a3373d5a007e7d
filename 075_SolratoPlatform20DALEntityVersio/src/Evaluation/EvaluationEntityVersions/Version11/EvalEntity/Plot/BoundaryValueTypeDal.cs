/*
 * Names what a boundary value measures; Undefined is 0, the value an unset field holds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    public enum BoundaryValueTypeDal
    {
        Undefined = 0,
        Response = 1,
        StandardDeviation = 2,
        BindingLevel = 3,
        PercentWithoutBindingBehaviorMarkerAboveCutOff = 4
    }
}
