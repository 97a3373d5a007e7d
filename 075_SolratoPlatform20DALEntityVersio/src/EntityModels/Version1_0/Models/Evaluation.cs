/*
 * Serializable entity for an evaluation: name, description, definition and its version, dates,
 * audit trail, result, state and template file. It links to two users, a template, a folder, a
 * version and its runs. Clone builds a new Evaluation property by property. Reassigning a property
 * or adding to Runs on one object leaves the other alone, while the linked objects and the
 * RowVersion array stay shared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Evaluation : ICloneable
    {
        #region Public properties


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

        #region navigation properties
        public virtual SolratoUser SolratoUserModifiedBy { get; set; }
        public virtual SolratoUser SolratoUserCreatedBy { get; set; }
        public virtual EvaluationTemplate EvaluationTemplate { get; set; }
        public virtual Folder Folder { get; set; }
        public virtual Version Version { get; set; }
        public virtual ICollection<Run> Runs { get; private set; }
        #endregion
        #endregion


        #region Constructor

        /// <summary>
        /// Runs starts empty so that Clone and other callers can add to it; its setter is private.
        /// </summary>
        public Evaluation()
        {
            Runs = new List<Run>();
        }

        #endregion

        #region Clone members

        /// <summary>
        /// <see cref="ICloneable.Clone"/>
        /// </summary>
        public object Clone()
        {
            // Shallow copy: EvaluationId is copied too, so the clone has the same id as its
            // source.
            Evaluation p = new Evaluation();
            p.AuditTrail = this.AuditTrail;
            p.SolratoUserModifiedBy = SolratoUserModifiedBy;
            p.SolratoUserCreatedBy = SolratoUserCreatedBy;
            p.ContainsTemplate = this.ContainsTemplate;
            p.Definition = this.Definition;
            p.DefinitionVersion = this.DefinitionVersion;
            p.Description = this.Description;
            p.EvaluationId = this.EvaluationId;
            p.EvaluationTemplate = this.EvaluationTemplate;
            p.EvaluationTemplateFile = this.EvaluationTemplateFile;
            p.Folder = this.Folder;
            p.ModifiedDate = this.ModifiedDate;
            p.CreatedDate = this.CreatedDate;
            p.Name = this.Name;
            p.Result = this.Result;
            // This copies the array reference, not its bytes, so both objects share one RowVersion
            // array.
            p.RowVersion = this.RowVersion;
            // Runs can't be assigned from outside, so each run is added to the clone's own list.
            // The Run objects themselves are the same instances.
            foreach (Run item in this.Runs) p.Runs.Add(item);
            p.State = this.State;
            p.Version = this.Version;
            return p;
        }
        #endregion
    }
}
