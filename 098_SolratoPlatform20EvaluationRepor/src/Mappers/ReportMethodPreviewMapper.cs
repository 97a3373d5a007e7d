/*
 * Converts a report method preview transfer object into its storage entity: the version is copied
 * and each section is mapped through ReportMethodPreviewSectionMapper.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Mappers
{
    public static class ReportMethodPreviewMapper
    {
        public static ReportToolMethodPreviewEntity MapToEntity(ReportMethodPreview preview)
        {
            // ToList builds the section list right away, so the entity holds a list rather than a
            // deferred query.
            return new ReportToolMethodPreviewEntity
            {
                Version = preview.Version,
                Data = preview.Data.Select(ReportMethodPreviewSectionMapper.MapToEntity).ToList()
            };
        }
    }
}
