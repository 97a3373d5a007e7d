/*
 * Contract exposing report tool settings, a flag for applying them as method settings, and a way
 * to commit setting edits against a method preview.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
  public interface IReportToolDataModelForExportModel
 {
    ReportToolSettingsEntity ReportToolSettings { get; set; }
    bool ApplyReportToolSettingsAsMethod { get; set; }

    void CommitReportToolSettingEdits(ReportToolMethodPreviewEntity methodPreview);
  }
}
