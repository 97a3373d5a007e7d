/*
 * Entity for an evaluation template: its definition text and version, a byte State, a creation
 * date and an optional modification date, creator and modifier, folder, software version, the
 * evaluations made from it and its feature flags.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class EvaluationTemplate
    {
        public EvaluationTemplate()
        {
            Evaluations = new List<Evaluation>();
        }

        public Guid EvaluationTemplateId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        /// <summary>
        /// Nullable, so a template that was never modified can leave it empty, unlike CreatedDate.
        /// </summary>
        public DateTimeOffset? ModifiedDate { get; set; }
        public byte State { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual SolratoUser CreatedBySolratoUser { get; set; }
        public virtual SolratoUser ModifiedBySolratoUser { get; set; }
        public virtual ICollection<Evaluation> Evaluations { get; private set; }
        public virtual Folder Folder { get; set; }
        public virtual Version Version { get; set; }

        /// <summary>
        /// The constructor does not create this collection, so it is null on a new template until
        /// it is assigned or loaded.
        /// </summary>
        public ICollection<FeatureEvaluationTemplate> Features { get; set; }
    }
}
