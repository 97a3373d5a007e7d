/*
 * A message about an evaluation template: its message type, the name of the item concerned, and an
 * array of arguments that is null until set.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public class EvaluationTemplateMessageEntity
    {
        public EvaluationTemplateMessageTypeDal MessageType { get; set; }
        public string ItemName { get; set; }
        public string[] Arguments { get; set; }
    }
}
