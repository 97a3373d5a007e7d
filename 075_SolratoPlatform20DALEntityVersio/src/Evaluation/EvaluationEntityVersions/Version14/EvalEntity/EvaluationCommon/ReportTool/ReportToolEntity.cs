/*
 * Stores the report tool settings as one string, a flag to apply them as a method, and a method
 * preview.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolEntity
    {        
        public string Settings { get; set; }
        public bool ApplySettingsAsMethod { get; set; }
        public ReportToolMethodPreviewEntity MethodPreview { get; set; }
    }
}
