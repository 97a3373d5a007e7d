/*
 * Whether an epitope bin relation holds one way or both ways.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning
{
    public enum BinDirection
    {
        UniDirectional,
        BiDirectional
    }
}
