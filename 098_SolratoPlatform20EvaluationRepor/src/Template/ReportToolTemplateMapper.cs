/*
 * Converts the report tool template between the stored entity and the model. Settings and
 * ApplySettingsAsMethod are copied unchanged and the method preview is mapped separately. A
 * missing preview stays null because ReportToolMethodPreviewMapper returns null for null.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Template
{
    public static class ReportToolTemplateMapper
    {
        /// <summary>
        /// The entity itself must not be null, while its MethodPreview may be.
        /// </summary>
        public static ReportToolTemplateModel MapToModel(ReportToolEntity entity)
        {
            return new ReportToolTemplateModel
            {
                Settings = entity.Settings,
                ApplySettingsAsMethod = entity.ApplySettingsAsMethod,
                MethodPreview = ReportToolMethodPreviewMapper.MapToModel(entity.MethodPreview)
            };
        }

        public static ReportToolEntity MapToEntity(ReportToolTemplateModel model)
        {
            return new ReportToolEntity
            {
                Settings = model.Settings,
                ApplySettingsAsMethod = model.ApplySettingsAsMethod,
                MethodPreview = ReportToolMethodPreviewMapper.MapToEntity(model.MethodPreview)
            };
        }
    }
}
