/*
 * One version of a published procedure, identified by the procedure id and a version number, with
 * the names of its method and evaluation templates, dates, status, links to their template
 * versions and the runs linked to it. Two unmapped properties hold a status and an effective date
 * for display only and are not stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class PublishedVersion
    {
        public PublishedVersion()
        {
            // Runs starts empty and has a private setter, so callers add to it rather than replace
            // it.
            Runs = new List<Run>();
        }

        public Guid PublishedProcedureId { get; set; }
        public int VersionNumber { get; set; }
        public string Description { get; set; }
        public string Comment { get; set; }
        public string MethodTemplateName { get; set; }
        public string EvaluationTemplateName { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset EffectiveDate { get; set; }
        public PublishedStatus Status { get; set; }

        [NotMapped]
        public PublishedVersionStatus PublishedVersionStatus { get; set; }
        [NotMapped]
        public DateTimeOffset? EffectiveDateDisplayValue { get; set; }

        public virtual PublishedProcedure PublishedProcedure { get; set; }
        public virtual SolratoUser CreatedBy { get; set; }
        public virtual Version Version { get; set; }
        public virtual MethodTemplateVersion MethodTemplateVersion { get; set; }
        public virtual EvaluationTemplateVersion EvaluationTemplateVersion { get; set; }
        public virtual ICollection<Run> Runs { get; private set; }
    }
}
