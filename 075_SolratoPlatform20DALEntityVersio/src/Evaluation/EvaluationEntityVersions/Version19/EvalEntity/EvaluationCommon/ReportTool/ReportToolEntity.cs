/*
 * Holds report tool settings, a method preview and a flag for applying those settings as a method.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool
{
    public class ReportToolEntity
    {
        public ReportToolSettingsEntity Settings { get; set; }

        public bool ApplySettingsAsMethod { get; set; }

        public ReportToolMethodPreviewEntity MethodPreview { get; set; }
    }
}
