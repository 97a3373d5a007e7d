/*
 * Severity of a quality-control message; every level except None is paired with a display colour.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.KineticsAffinity
{
    public enum QualityControlSeverity
    {
        None,
        PassAndGreen,
        WarningAndOrange,
        FailAndRed,
        RecommendationAndGray,
    }
}
