/*
 * Carries a message type, the name of the item concerned and an array of arguments for that
 * message.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public class EvaluationTemplateMessageEntity
    {
        public EvaluationTemplateMessageTypeDal MessageType { get; set; }

        public string ItemName { get; set; }

        public string[] Arguments { get; set; }
    }
}
