/*
 * A template message: its type, the name of the item it concerns, and an array of arguments for
 * the message.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public class EvaluationTemplateMessageEntity
    {
        public EvaluationTemplateMessageTypeDal MessageType { get; set; }
        public string ItemName { get; set; }
        public string[] Arguments { get; set; }
    }
}
