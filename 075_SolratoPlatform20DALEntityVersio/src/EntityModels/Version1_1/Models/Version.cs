/*
 * Entity for a product name with a four-part version number, linked to the evaluations, evaluation
 * templates, method templates and runs recorded under it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class Version
    {
        /// <summary>
        /// Starts all four collections empty, so items can be added to a new instance.
        /// </summary>
        public Version()
        {
            Evaluations = new List<Evaluation>();
            EvaluationTemplates = new List<EvaluationTemplate>();
            MethodTemplates = new List<MethodTemplate>();
            Runs = new List<Run>();
        }

        public Guid VersionId { get; set; }

        [NotMapped]
        public string SoftwareVersion
        {
            get
            {
                return string.Format("{0}.{1}.{2}.{3}", Version1, Version2, Version3, Version4);
            }
        }

        public string ProductName { get; set; }
        public int Version1 { get; set; }
        public int Version2 { get; set; }
        public int Version3 { get; set; }
        public int Version4 { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual ICollection<Evaluation> Evaluations { get; private set; }
        public virtual ICollection<EvaluationTemplate> EvaluationTemplates { get; private set; }
        public virtual ICollection<MethodTemplate> MethodTemplates { get; private set; }
        public virtual ICollection<Run> Runs { get; private set; }
    }
}
