/*
 * Message record with a type, an item name and a string argument array. The array starts null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationTemplate {
    public class EvaluationTemplateMessageEntity {
        public EvaluationTemplateMessageTypeDal MessageType { get; set; }
        public string ItemName { get; set; }
        public string[] Arguments { get; set; }
    }
}
