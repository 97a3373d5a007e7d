/*
 * Collects template-application messages in the order they are added. Each message is stamped with
 * the ItemName that is current at the moment Add is called, so callers set ItemName before logging
 * about an item.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template
{
    public class EvaluationTemplateLogger : IEvaluationTemplateLogger
    {
        private readonly List<EvaluationTemplateMessageModel> _messages = new List<EvaluationTemplateMessageModel>();

        public IEnumerable<EvaluationTemplateMessageModel> Messages => _messages;

        /// <summary>
        /// Changing ItemName affects only messages added afterwards. Messages already logged keep
        /// the name that was current when they were added.
        /// </summary>
        public string ItemName { get; set; }

        public void Add(EvaluationTemplateMessageType messageType)
        {
            Add(messageType, null);
        }

        /// <summary>
        /// The single-argument overload forwards here with null arguments. Messages exposes the
        /// same underlying list, so enumerating it reflects later additions.
        /// </summary>
        public void Add(EvaluationTemplateMessageType messageType, string[] arguments)
        {
            _messages.Add(new EvaluationTemplateMessageModel(messageType, ItemName, arguments));
        }

        public int Count => _messages.Count;
    }
}
