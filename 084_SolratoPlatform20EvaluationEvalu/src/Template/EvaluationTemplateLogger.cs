/*
 * Collects template application messages in memory and stamps each one with the ItemName that is
 * current at the moment it is added.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template
{
    public class EvaluationTemplateLogger : IEvaluationTemplateLogger
    {
        private readonly List<EvaluationTemplateMessageModel> _messages = new List<EvaluationTemplateMessageModel>();

        public IEnumerable<EvaluationTemplateMessageModel> Messages => _messages;

        /// <summary>
        /// The value is sticky: it stays on every later message until a caller changes it, so
        /// callers set it before logging for a new item.
        /// </summary>
        public string ItemName { get; set; }

        public void Add(EvaluationTemplateMessageType messageType)
        {
            Add(messageType, null);
        }

        public void Add(EvaluationTemplateMessageType messageType, string[] arguments)
        {
            _messages.Add(new EvaluationTemplateMessageModel(messageType, ItemName, arguments));
        }

        public int Count => _messages.Count;
    }
}
