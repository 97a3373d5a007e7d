/*
 * Converts a preview section between entity and model in both directions by copying the section
 * name and mapping each parameter row, in order, through ReportToolMethodPreviewParameterMapper.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Template
{
    public static class ReportToolMethodPreviewSectionMapper
    {
        /// <summary>
        /// No null check is made, so a null section, or a null Parameters collection on the entity,
        /// throws.
        /// </summary>
        public static ReportToolMethodPreviewSectionModel MapToModel(ReportToolMethodPreviewSectionEntity entity)
        {
            ReportToolMethodPreviewSectionModel model = new ReportToolMethodPreviewSectionModel
            {
                Section = entity.Section
            };

            // Parameters is getter-only and is created by the section model's constructor, so rows
            // are added to that list rather than replacing it.
            model.Parameters.AddRange(entity.Parameters.Select(ReportToolMethodPreviewParameterMapper.MapToModel));

            return model;
        }

        public static ReportToolMethodPreviewSectionEntity MapToEntity(ReportToolMethodPreviewSectionModel model)
        {
            return new ReportToolMethodPreviewSectionEntity
            {
                Section = model.Section,
                Parameters = model.Parameters.Select(ReportToolMethodPreviewParameterMapper.MapToEntity).ToList()
            };
        }
    }
}
