/*
 * Kinetics curve grouping: Serial (0) or Parallel2D (1).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public enum KineticGroupingMode
    {
        Serial,
        Parallel2D,
    }
}
