using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportDataExport.Template;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models
{
    /// <summary>
    /// The report tool state for one report type; the template takes its settings only when the
    /// apply flag is set.
    /// </summary>
    public interface IEvaluationTemplateReportToolDataModel
    {
        /// <summary>
        /// ReportToolSettings, which may or may not be included into Evaluation Template.
        /// </summary>
        ReportToolSettingsEntity ReportToolSettings { get; set; }

        /// <summary>
        /// Flag indicating Evaluation Template to populate this.ReportToolSettings as Evaluation Template Report Tool Settings.
        /// </summary>
        bool ApplyReportToolSettingsAsMethod { get; set; }

        /// <summary>
        /// Report Tool Preview model.
        /// </summary>
        ReportToolMethodPreviewModel ReportToolMethodPreview { get; set; }
    }
}
