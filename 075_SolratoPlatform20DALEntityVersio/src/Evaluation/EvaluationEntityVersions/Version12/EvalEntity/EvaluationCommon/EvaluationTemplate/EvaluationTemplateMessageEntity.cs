/*
 * Holds one evaluation-template message: a message type, the name of the item it concerns, and a
 * string array of arguments that nothing here fills or checks.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public class EvaluationTemplateMessageEntity
    {
        public EvaluationTemplateMessageTypeDal MessageType { get; set; }

        public string ItemName { get; set; }

        public string[] Arguments { get; set; }
    }
}
