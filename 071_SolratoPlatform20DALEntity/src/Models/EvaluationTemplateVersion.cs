/*
 * Holds a copy of an evaluation template's name, description, definition text with its version
 * number, dates and users, together with the published versions that point to it. It stores the
 * template's EvaluationTemplateId beside its own key, so several copies can refer to one template.
 * Unlike EvaluationTemplate it has no folder, row version or imported flag, and its ModifiedDate
 * is not nullable.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Published copy of an evaluation template, referenced by published procedure versions.
    /// </summary>
    [Serializable]
    public class EvaluationTemplateVersion
    {
        public EvaluationTemplateVersion()
        {
            FeatureValues = new List<FeatureForEvaluation>();
            PublishedVersions = new List<PublishedVersion>();
        }

        public Guid EvaluationTemplateVersionId { get; set; }
        public Guid EvaluationTemplateId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        public DateTimeOffset CreatedDate { get; set; }

        public virtual SolratoUser CreatedBySolratoUser { get; set; }
        public virtual SolratoUser ModifiedBySolratoUser { get; set; }
        public virtual Version Version { get; set; }
        public virtual ICollection<FeatureForEvaluation> FeatureValues { get; set; }
        public virtual ICollection<PublishedVersion> PublishedVersions { get; set; }
    }
}
