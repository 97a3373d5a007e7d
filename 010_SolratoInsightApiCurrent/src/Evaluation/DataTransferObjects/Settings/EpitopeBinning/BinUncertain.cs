/*
 * How uncertain bin relations are treated: separately, as blocking, or as non-blocking.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public enum BinUncertain
    {
        Separately,
        AsBlocking,
        AsNonBlocking
    }
}
