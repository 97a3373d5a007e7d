/*
 * Entity for an evaluation: its definition text and version, audit trail, result and state,
 * creator and last modifier, template, folder, software version, the runs it covers and its
 * feature flags. Clone produces a copy that shares most references with the original.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class Evaluation : ICloneable
    {
        /// <summary>
        /// Only Runs is created here; Features stays null on a new instance until it is assigned.
        /// </summary>
        public Evaluation()
        {
            Runs = new List<Run>();
        }


        public Guid EvaluationId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public string AuditTrail { get; set; }
        public string Result { get; set; }
        public EvaluationState State { get; set; }
        public string EvaluationTemplateFile { get; set; }
        public string ContainsTemplate { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual SolratoUser SolratoUserModifiedBy { get; set; }
        public virtual SolratoUser SolratoUserCreatedBy { get; set; }
        public virtual EvaluationTemplate EvaluationTemplate { get; set; }
        public virtual Folder Folder { get; set; }
        public virtual Version Version { get; set; }
        public virtual ICollection<Run> Runs { get; private set; }

        // Featureflag
        public ICollection<FeatureEvaluation> Features { get; set; }

        /// <summary>
        /// Makes a shallow copy that keeps the same EvaluationId and the same RowVersion array.
        /// Users, template, folder and version are shared references. Runs gets a new list that
        /// holds the same Run objects, and Features is reset to an empty list instead of being
        /// copied. Changing a Run through the clone therefore also changes it in the original.
        /// </summary>
        public object Clone()
        {
            Evaluation c = new Evaluation();
            c.AuditTrail = AuditTrail;
            c.SolratoUserModifiedBy = SolratoUserModifiedBy;
            c.SolratoUserCreatedBy = SolratoUserCreatedBy;
            c.ContainsTemplate = ContainsTemplate;
            c.Definition = Definition;
            c.DefinitionVersion = DefinitionVersion;
            c.Description = Description;
            c.EvaluationId = EvaluationId;
            c.EvaluationTemplate = EvaluationTemplate;
            c.EvaluationTemplateFile = EvaluationTemplateFile;
            c.Folder = Folder;
            c.ModifiedDate = ModifiedDate;
            c.CreatedDate = CreatedDate;
            c.Name = Name;
            c.Result = Result;
            c.RowVersion = RowVersion;
            foreach(var s in Runs)
                c.Runs.Add(s);
            c.State = State;
            c.Version = Version;
            c.Features = new List<FeatureEvaluation>();
            return c;
        }
    }
}
