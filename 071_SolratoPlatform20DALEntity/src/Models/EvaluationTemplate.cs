/*
 * Holds a reusable evaluation template: name, description, definition text with its version
 * number, dates, row version and imported flag, plus the creating and modifying users, its folder
 * and its version. ModifiedDate is nullable, so a template that was never changed can leave it
 * unset, while CreatedDate cannot be null. The constructor starts the feature list empty.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// A reusable evaluation template, with its creator, editor, folder, version and features.
    /// </summary>
    [Serializable]
    public class EvaluationTemplate
    {
        public EvaluationTemplate()
        {
            FeatureValues = new List<FeatureForEvaluation>();
        }

        public Guid EvaluationTemplateId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset? ModifiedDate { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public byte[] RowVersion { get; set; }
        public bool IsImported { get; set; }

        public virtual SolratoUser CreatedBySolratoUser { get; set; }
        public virtual SolratoUser ModifiedBySolratoUser { get; set; }
        public virtual Folder Folder { get; set; }
        public virtual Version Version { get; set; }

        public virtual ICollection<FeatureForEvaluation> FeatureValues { get; set; }
    }
}
