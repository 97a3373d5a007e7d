/*
 * Gathers the fields of an evaluation template, or of one stored version of it, into one flat
 * object. The constructor fills it only when SecurityHandler.IsGxP is true. Otherwise every
 * property keeps its default: null strings, users and collections, Guid.Empty ids and a zero
 * DefinitionVersion. When both arguments are given, the version is applied second, so its values
 * overwrite the template's. FeatureValues comes only from the template, and
 * EvaluationTemplateVersionId only from the version.
 */
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public sealed class EvaluationTemplateVersionMapper
    {
        public Guid EvaluationTemplateVersionId { get; set; }
        public Guid EvaluationTemplateId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset? ModifiedDate { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public SolratoUser CreatedBySolratoUser { get; set; }
        public SolratoUser ModifiedBySolratoUser { get; set; }
        public Version Version { get; set; }

        public ICollection<FeatureForEvaluation> FeatureValues { get; set; }

        public EvaluationTemplateVersionMapper(EvaluationTemplate evaluationTemplate = null,
            EvaluationTemplateVersion evaluationTemplateVersion = null)
        {
            // Outside GxP mode the object is left empty even when arguments are passed, so callers
            // must not rely on it being filled.
            if (!SecurityHandler.IsGxP) return;

            if (evaluationTemplate != null)
            {
                EvaluationTemplateId = evaluationTemplate.EvaluationTemplateId;
                Name = evaluationTemplate.Name;
                Description = evaluationTemplate.Description;
                Definition = evaluationTemplate.Definition;
                DefinitionVersion = evaluationTemplate.DefinitionVersion;
                ModifiedDate = evaluationTemplate.ModifiedDate;
                CreatedDate = evaluationTemplate.CreatedDate;
                CreatedBySolratoUser = evaluationTemplate.CreatedBySolratoUser;
                ModifiedBySolratoUser = evaluationTemplate.ModifiedBySolratoUser;
                Version = evaluationTemplate.Version;
                // The version object supplies no feature values, so this is the only source of
                // FeatureValues.
                FeatureValues = evaluationTemplate.FeatureValues;
            }

            // Runs after the template block on purpose. With both inputs present, every shared
            // property ends up holding the version's value.
            if (evaluationTemplateVersion != null)
            {
                // Set only here. When only a template is passed, this id stays Guid.Empty.
                EvaluationTemplateVersionId = evaluationTemplateVersion.EvaluationTemplateVersionId;
                EvaluationTemplateId = evaluationTemplateVersion.EvaluationTemplateId;
                Name = evaluationTemplateVersion.Name;
                Description = evaluationTemplateVersion.Description;
                Definition = evaluationTemplateVersion.Definition;
                DefinitionVersion = evaluationTemplateVersion.DefinitionVersion;
                ModifiedDate = evaluationTemplateVersion.ModifiedDate;
                CreatedDate = evaluationTemplateVersion.CreatedDate;
                CreatedBySolratoUser = evaluationTemplateVersion.CreatedBySolratoUser;
                ModifiedBySolratoUser = evaluationTemplateVersion.ModifiedBySolratoUser;
                Version = evaluationTemplateVersion.Version;
            }
        }
    }
}
