/*
 * Logs evaluation template messages by type, with optional string arguments, alongside a settable
 * ItemName.
 */
using System.Windows;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IEvaluationTemplateLogger
    {
        string ItemName { get; set; }
        void Add(EvaluationTemplateMessageType messageType);
        void Add(EvaluationTemplateMessageType messageType, params string[] arguments);
    }
}
