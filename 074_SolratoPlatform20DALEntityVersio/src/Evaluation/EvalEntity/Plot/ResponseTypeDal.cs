/*
 * Lists plot response kinds; values count from zero, so inserting one renumbers every later
 * member.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    public enum ResponseTypeDal
    {
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse,
        Slope,
        Sd,
        Lrsd
    }
}
