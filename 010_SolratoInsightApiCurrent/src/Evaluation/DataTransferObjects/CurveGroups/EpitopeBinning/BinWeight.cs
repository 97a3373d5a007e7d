/*
 * Epitope bin relation strength: Blocking or Uncertain.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning
{
    public enum BinWeight
    {
        Blocking,
        Uncertain
    }
}
