/*
 * Runs an evaluation template sequence asynchronously; callers await the returned task to know it
 * finished.
 */
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IEvaluationTemplateSequence
    {
        Task Run();
    }
}
