/*
 * Converts report tool method previews between the stored entity and the template model in both
 * directions, passing each section to ReportToolMethodPreviewSectionMapper. A null input on either
 * side maps to null, so an absent preview stays absent.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Template
{
    public static class ReportToolMethodPreviewMapper
    {
        public static ReportToolMethodPreviewModel MapToModel(ReportToolMethodPreviewEntity entity)
        {
            if (entity == null)
            {
                return null;
            }

            ReportToolMethodPreviewModel model = new ReportToolMethodPreviewModel
            {
                Version = entity.Version
            };

            // Data has only a getter and is created by the model's constructor, so sections are
            // appended with AddRange instead of assigned.
            model.Data.AddRange(entity.Data.Select(ReportToolMethodPreviewSectionMapper.MapToModel));

            return model;
        }

        /// <summary>
        /// Mirrors MapToModel, and ToList gives the entity a fresh section list.
        /// </summary>
        public static ReportToolMethodPreviewEntity MapToEntity(ReportToolMethodPreviewModel model)
        {
            if (model == null)
            {
                return null;
            }

            return new ReportToolMethodPreviewEntity
            {
                Version = model.Version,
                Data = model.Data.Select(ReportToolMethodPreviewSectionMapper.MapToEntity).ToList()
            };
        }
    }
}
