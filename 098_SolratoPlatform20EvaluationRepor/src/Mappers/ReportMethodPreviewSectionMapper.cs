/*
 * Maps a preview section transfer object to its entity by copying the section name and joining the
 * flattened rows of every parameter into one list.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Mappers
{
    public static class ReportMethodPreviewSectionMapper
    {
        public static ReportToolMethodPreviewSectionEntity MapToEntity(ReportMethodPreviewSection section)
        {
            // SelectMany joins the rows in order, so parameters with 2 and 1 values give three
            // rows, each keyless row right after its keyed first row.
            return new ReportToolMethodPreviewSectionEntity
            {
                Section = section.Section,
                Parameters = section.Parameters.SelectMany(ReportMethodPreviewParameterMapper.MapToEntity).ToList()
            };
        }
    }
}
