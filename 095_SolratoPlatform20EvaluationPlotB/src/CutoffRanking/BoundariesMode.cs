/*
 * Boundary modes: none, three cut-off variants, ranking, or rate of response.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking
{
    public enum BoundariesMode
    {
        None,
        CutOffControlBased,
        CutOffBindingLevelScreen,
        CutOffManual,
        Ranking,
        RateOfResponse
    }
}
