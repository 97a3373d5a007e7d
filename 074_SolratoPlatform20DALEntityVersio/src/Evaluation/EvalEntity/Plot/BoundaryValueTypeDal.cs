/*
 * Boundary value kinds; Undefined is zero, the default for an unset field.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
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
