/*
 * Which antibody of a pair orders the bin chart: First or Second.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public enum BinChartAntibodyOrder
    {
        First,
        Second
    }
}
