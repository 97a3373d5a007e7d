/*
 * A template message: its type, the item it refers to, and its argument strings.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    public class EvaluationTemplateMessageEntity
    {
        public EvaluationTemplateMessageTypeDal MessageType { get; set; }
        public String ItemName { get; set; }
        public String[] Arguments { get; set; }
    }
}
