/*
 * Copies a preview parameter's key and value one-to-one between entity and model. Nothing is
 * expanded or merged here, so the empty keys on continuation rows pass through unchanged.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Template
{
    public static class ReportToolMethodPreviewParameterMapper
    {
        /// <summary>
        /// No null check is made, so a null entity throws.
        /// </summary>
        public static ReportToolMethodPreviewParameterModel MapToModel(ReportToolMethodPreviewParameterEntity entity)
        {
            return new ReportToolMethodPreviewParameterModel
            {
                Key = entity.Key,
                Value = entity.Value
            };
        }

        public static ReportToolMethodPreviewParameterEntity MapToEntity(ReportToolMethodPreviewParameterModel model)
        {
            return new ReportToolMethodPreviewParameterEntity
            {
                Key = model.Key,
                Value = model.Value
            };
        }
    }
}
