/*
 * Feature flag row for an evaluation template, holding a feature type and its byte value, keyed by
 * EvaluationTemplateId.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    public class FeatureEvaluationTemplate
    {
        public Guid EvaluationTemplateId { get; set; }
        public EvaluationFeatureEntityType Type { get; set; }
        public byte Value { get; set; }

        public virtual EvaluationTemplate EvaluationTemplate { get; set; }
    }
}
