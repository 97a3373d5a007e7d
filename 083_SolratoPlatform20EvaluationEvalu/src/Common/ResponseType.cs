/*
 * Lists response kinds with explicit values 0 to 5, so each number stays fixed if the members are
 * reordered.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    public enum ResponseType
    {
        RelativeResponse = 0,
        AbsoluteResponse = 1,
        AdjustedResponse = 2,
        Slope = 3,
        Sd = 4,
        Lrsd = 5,
    }
}
