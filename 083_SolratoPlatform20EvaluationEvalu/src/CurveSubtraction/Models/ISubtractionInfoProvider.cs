/*
 * Reports, as a single flag, whether subtraction is expected.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    public interface ISubtractionInfoProvider
    {
        bool IsSubtractionExpected { get; }
    }
}
