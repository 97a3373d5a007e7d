/*
 * Flattens one multi-valued preview parameter into several entity rows, one for each value.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Mappers
{
    public static class ReportMethodPreviewParameterMapper
    {
        public static IEnumerable<ReportToolMethodPreviewParameterEntity> MapToEntity(ReportMethodPreviewParameter parameter)
        {
            // Only the first row carries the key and later rows get an empty key, so key "Mode"
            // with values ["A","B"] becomes ("Mode","A") and ("","B"). An empty value list yields
            // no rows.
            return parameter.Value.Select((t, index) => new ReportToolMethodPreviewParameterEntity
            {
                Key = index == 0 ? parameter.Key : string.Empty,
                Value = t
            });
        }
    }
}
