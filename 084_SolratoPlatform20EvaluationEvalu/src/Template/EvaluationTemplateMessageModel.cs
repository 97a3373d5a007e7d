/*
 * Read-only record of one template message: its type, the item it concerns and optional text
 * arguments.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template
{
    public class EvaluationTemplateMessageModel
    {
        public EvaluationTemplateMessageType MessageType { get; private set; }

        public string ItemName { get; private set; }

        public ReadOnlyCollection<string> Arguments { get; private set; }

        public EvaluationTemplateMessageModel(EvaluationTemplateMessageType messageType,
                                              string itemName,
                                              IList<string> arguments)
        {
            MessageType = messageType;
            ItemName = itemName;
            // ReadOnlyCollection wraps the given list without copying it, so later changes to that
            // list show through. A null argument list stays null, which is what the logger's
            // one-argument Add produces.
            Arguments = arguments != null ? new ReadOnlyCollection<string>(arguments) : null;
        }
    }
}
