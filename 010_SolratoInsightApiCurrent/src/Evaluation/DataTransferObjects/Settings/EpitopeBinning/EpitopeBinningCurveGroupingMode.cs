/*
 * Epitope binning curve grouping: Default (0) or AllTogether (1).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public enum EpitopeBinningCurveGroupingMode
    {
        Default,
        AllTogether
    }
}
