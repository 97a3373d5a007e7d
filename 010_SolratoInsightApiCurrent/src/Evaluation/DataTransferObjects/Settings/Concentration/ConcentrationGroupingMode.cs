/*
 * Concentration curve grouping: Serial (0) or Parallel (1).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration
{
    public enum ConcentrationGroupingMode
    {
        Serial,
        Parallel
    }
}
