/*
 * Report tool state: a settings string, whether to apply those settings as a method, and a method
 * preview.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolEntity
    {
        public string Settings { get; set; }
        public bool ApplySettingsAsMethod { get; set; }
        public ReportToolMethodPreviewEntity MethodPreview { get; set; }
    }
}
