/*
 * Kinds of boundary value, with Undefined as the first member.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking
{
    public enum BoundaryValueType
    {
        Undefined,
        Response,
        StandardDeviation,
        BindingLevel,
        PercentWithoutBindingBehaviorMarkerAboveCutOff
    }
}
