/*
 * Holds one feature as a type and a byte value, and lists each evaluation content record, stored
 * evaluation version, template and template version that carries it. Each of these four
 * collections holds a class whose own Features or FeatureValues collection holds
 * FeatureForEvaluation. The constructor starts all four collections empty.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// A feature (type and context value) that evaluations and evaluation templates can carry.
    /// </summary>
    [Serializable]
    public class FeatureForEvaluation
    {
        public FeatureForEvaluation()
        {
            EvaluationDatas = new List<EvaluationData>();
            EvaluationDataVersions = new List<EvaluationDataVersion>();
            EvaluationTemplates = new List<EvaluationTemplate>();
            EvaluationTemplateVersions = new List<EvaluationTemplateVersion>();
        }

        public Guid FeatureId { get; set; }
        public EvaluationFeatureEntityType Type { get; set; }
        public byte Value { get; set; }

        public virtual ICollection<EvaluationData> EvaluationDatas { get; set; }
        public virtual ICollection<EvaluationDataVersion> EvaluationDataVersions { get; set; }
        public virtual ICollection<EvaluationTemplate> EvaluationTemplates { get; set; }
        public virtual ICollection<EvaluationTemplateVersion> EvaluationTemplateVersions { get; set; }
    }
}
