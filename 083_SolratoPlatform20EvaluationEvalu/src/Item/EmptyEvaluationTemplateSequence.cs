/*
 * Do-nothing template sequence with one shared instance, created through the private constructor.
 * Its Run returns an already completed task, so awaiting callers continue at once.
 */
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    public sealed class EmptyEvaluationTemplateSequence : IEvaluationTemplateSequence
    {
        private EmptyEvaluationTemplateSequence()
        { }

        public static IEvaluationTemplateSequence Instance { get; } = new EmptyEvaluationTemplateSequence();

        public Task Run()
        {
            return Task.CompletedTask;
        }
    }
}
