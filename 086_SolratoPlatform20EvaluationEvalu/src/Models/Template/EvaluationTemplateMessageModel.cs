namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

    /// <summary>
    /// This class represents the messages sent out by the EvaluationTemplateManager
    /// </summary>
    public class EvaluationTemplateMessageModel
    {
        /// <summary>
        /// Gets the message type.
        /// </summary>
        public EvaluationTemplateMessageType MessageType { get; private set; }

        /// <summary>
        /// Gets the item name.
        /// </summary>
        public string ItemName { get; private set; }

        /// <summary>
        /// Gets the message arguments.
        /// </summary>
        public ReadOnlyCollection<string> Arguments { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationTemplateMessageModel" /> class.
        /// </summary>
        /// <param name="messageType">The message type.</param>
        /// <param name="itemName">The item name.</param>
        /// <param name="arguments">The argument.</param>
        public EvaluationTemplateMessageModel(EvaluationTemplateMessageType messageType, string itemName, IList<string> arguments)        
        {
            this.MessageType = messageType;
            this.ItemName = itemName;
            // A null list stays null rather than becoming an empty collection, so readers of
            // Arguments must check for null. A non-null list is wrapped, not copied, so later
            // changes to the caller's list show through this read-only view.
            this.Arguments = arguments != null ? new ReadOnlyCollection<string>(arguments) : null;
        }
    }
}
