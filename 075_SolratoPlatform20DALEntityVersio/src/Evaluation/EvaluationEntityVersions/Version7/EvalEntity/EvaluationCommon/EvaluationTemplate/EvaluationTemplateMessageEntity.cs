/*
 * Holds one evaluation template message: its type, the name of the item concerned, and an array of
 * string arguments.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public class EvaluationTemplateMessageEntity
    {
        public EvaluationTemplateMessageTypeDal MessageType { get; set; }
        public string ItemName { get; set; }
        public string[] Arguments { get; set; }
    }
}
