/*
 * Model of a software version: a SoftwareVersion string, four integer parts Version1 to Version4,
 * a row version, and the evaluations, evaluation templates, method templates and runs linked to
 * it.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Version
    {
        /// <summary>
        /// All four collections start empty, so callers can add related entities without checking
        /// for null first.
        /// </summary>
        public Version()
        {
            Evaluations = new List<Evaluation>();
            EvaluationTemplates = new List<EvaluationTemplate>();
            MethodTemplates = new List<MethodTemplate>();
            Runs = new List<Run>();
        }

        public Guid VersionId { get; set; }
        public string SoftwareVersion { get; set; }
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
