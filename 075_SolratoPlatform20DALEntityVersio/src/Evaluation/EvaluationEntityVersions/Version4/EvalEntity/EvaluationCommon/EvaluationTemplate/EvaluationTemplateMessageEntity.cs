/*
 * Message record with a message type, an item name and an argument array that may be null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public class EvaluationTemplateMessageEntity
    {
        public EvaluationTemplateMessageTypeDal MessageType { get; set; }
        public string ItemName { get; set; }
        public string[] Arguments { get; set; }
    }
}
