/*
 * Store of evaluation templates: saves an entity under a folder, name and description with its
 * used features, looks up a template id by folder and name, opens by id or published procedure
 * version, and removes by id.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IEvaluationTemplates
    {
        void SaveEvaluationTemplate(
            EvaluationEntity evaluationTemplateEntity,
            Guid folderId,
            string name,
            string description,
            IEnumerable<Feature> usedFeatures);

        Guid GetEvaluationTemplateGuid(Guid folderId, string evaluationTemplateName);
        EvaluationTemplate OpenEvaluationTemplate(Guid evaluationTemplateId);

        EvaluationTemplate OpenEvaluationTemplateFromPublishedProcedure(
            Guid publishedProcedureId,
            int publishedProcedureVersion);
        void RemoveEvaluationTemplate(Guid evaluationTemplateId);
    }
}
