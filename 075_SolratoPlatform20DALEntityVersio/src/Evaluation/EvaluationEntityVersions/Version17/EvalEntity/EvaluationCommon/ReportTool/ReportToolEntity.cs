/*
 * Report tool settings as a string, a flag for applying them as a method, and an optional method
 * preview that starts null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportTool {
    public class ReportToolEntity {
        public string Settings { get; set; }
        public bool ApplySettingsAsMethod { get; set; }
        public ReportToolMethodPreviewEntity MethodPreview { get; set; }
    }
}
