/*
 * Groups string key-value preview parameters under a section name;
 * ReportToolMethodPreviewEntity.Data holds a list of these sections.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolMethodPreviewSectionEntity
    {
        public string Section { get; set; }
        public List<ReportToolMethodPreviewParameterEntity> Parameters { get; set; }
    }
}
