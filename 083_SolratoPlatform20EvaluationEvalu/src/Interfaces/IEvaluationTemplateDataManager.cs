/*
 * Manages evaluation templates: previews them from a stored id, a predefined method file or a
 * published procedure version, saves them in each of those forms, parses predefined methods from
 * XML, and converts report point definitions between entity lists and the model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IEvaluationTemplateDataManager
    {
        OpenResult PreviewEvaluationTemplate(Guid evaluationTemplateId);

        OpenResult PreviewEvaluationTemplate(PredefinedEvaluationMethodFile predefinedEvaluationMethodFile, string name,
            string description);

        OpenResult PreviewPublishedEvaluationTemplate(Guid publisedProcedureId, int version);

        /// <summary>
        /// Parameter order here is name then folderId, the reverse of
        /// IEvaluationTemplates.SaveEvaluationTemplate, so positional arguments cannot be copied
        /// between the two calls unchanged.
        /// </summary>
        bool SaveEvaluationTemplate(
            EvaluationEntity evaluationTemplateEntity,
            string name,
            Guid folderId,
            string description,
            IEnumerable<Feature> usedFeatures);

        void SavePredefinedEvaluationMethod(Guid evaluationMethodId, FileSystemInfo file, string description);

        PredefinedEvaluationMethodFile OpenPredefinedEvaluationMethod(string xmlContent);

        bool SavePublishedEvaluationMethod(Guid publishedProcedureId, int version, string name, Guid folderId,
            string description);

        /// <summary>
        /// This method and the next convert in opposite directions, moving definitions between
        /// persisted entities and the working model.
        /// </summary>
        ReportPointDefinitionsModel ReportPointDefinitionsModelFromEntity(
            List<ReportPointDefinitionEntity> entities);

        List<ReportPointDefinitionEntity> ReportPointDefinitionEntitiesFromModel(
                ReportPointDefinitionsModel model);
    }
}
