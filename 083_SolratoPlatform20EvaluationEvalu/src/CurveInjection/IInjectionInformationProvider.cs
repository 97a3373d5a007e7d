/*
 * Returns the maximum poly injection sub-injection count as an integer.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection
{
    public interface IInjectionInformationProvider
    {
        int MaximumPolyInjectionSubInjectionCount();
    }
}
