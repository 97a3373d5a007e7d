/*
 * Feature flag row for an evaluation, holding a feature type and its byte value, keyed to the
 * evaluation by EvaluationId.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    public class FeatureEvaluation
    {
        public Guid EvaluationId { get; set; }
        public EvaluationFeatureEntityType Type { get; set; }
        public byte Value { get; set; }

        public virtual Evaluation Evaluation { get; set; }
    }
}
