/*
 * Heat map filter: None (0) or RemoveEmpty (1).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public enum HeatMapFilterType
    {
        None,
        RemoveEmpty
    }
}
