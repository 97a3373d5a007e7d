using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    /// <summary>
    /// Entity for evaluation template messages
    /// </summary>
    public class EvaluationTemplateMessageEntity
    {
        /// <summary>
        /// Gets or sets the evaluation template message type.
        /// </summary>
        public EvaluationTemplateMessageTypeDal MessageType { get; set; }

        /// <summary>
        /// Gets or sets the name of the item which cause this message.
        /// If the message type is a global message the item name is null.
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// Gets or sets the array of message related arguments.
        /// </summary>
        public string[] Arguments { get; set; }
    }
}
