/*
 * Records one product software version as four numbers plus a product name, and lists the
 * templates, runs, evaluation data and published versions tied to it. SoftwareVersion joins the
 * four numbers into one string for display and is kept out of the database mapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Version
    {
        /// <summary>
        /// Starts all eight link collections empty; their private setters stop outside code
        /// replacing them.
        /// </summary>
        public Version()
        {
            EvaluationTemplates = new List<EvaluationTemplate>();
            MethodTemplates = new List<MethodTemplate>();
            Runs = new List<Run>();
            EvaluationDatas = new List<EvaluationData>();
            EvaluationProtectedDatas = new List<EvaluationDataVersion>();
            PublishedEvaluationTemplates = new List<EvaluationTemplateVersion>();
            PublishedMethodTemplates = new List<MethodTemplateVersion>();
            PublishedVersions = new List<PublishedVersion>();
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

        public virtual ICollection<EvaluationTemplate> EvaluationTemplates { get; private set; }
        public virtual ICollection<MethodTemplate> MethodTemplates { get; private set; }
        public virtual ICollection<Run> Runs { get; private set; }
        public virtual ICollection<EvaluationData> EvaluationDatas { get; private set; }
        public virtual ICollection<EvaluationDataVersion> EvaluationProtectedDatas { get; private set; }
        public virtual ICollection<EvaluationTemplateVersion> PublishedEvaluationTemplates { get; private set; }
        public virtual ICollection<MethodTemplateVersion> PublishedMethodTemplates { get; private set; }
        public virtual ICollection<PublishedVersion> PublishedVersions { get; private set; }
    }
}
