/*
 * Reports, as one read-only flag, whether any opened run is running.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
    public interface IRunStatusProvider
    {
        bool IsAnyOpenedRunRunning { get; }
    }
}
