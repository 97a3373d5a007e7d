/*
 * A named preview section with its list of key-value parameters; the list is not created here and
 * starts null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportTool
{
    using System.Collections.Generic;

    public class ReportToolMethodPreviewSectionEntity
    {
        public string Section { get; set; }
        public List<ReportToolMethodPreviewParameterEntity> Parameters { get; set; }

    }
}
