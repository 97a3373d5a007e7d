/*
 * Stores the report tool settings as one string, together with a flag for applying them as a
 * method and a method preview.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolEntity
    {
        public string Settings { get; set; }
        public bool ApplySettingsAsMethod { get; set; }
        public ReportToolMethodPreviewEntity MethodPreview { get; set; }
    }
}
