/*
 * Holds a settable flag for removing a range around the inject.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models
{
    public interface IChartRangesModel
    {
        bool RemoveRangeAroundInject { get; set; }
    }
}
