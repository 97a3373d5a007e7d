using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Template
{
    /// <summary>
    /// Template model; Settings stays the entity type and is not converted.
    /// </summary>
    public class ReportToolTemplateModel
    {
        public ReportToolSettingsEntity Settings { get; set; }

        /// <summary>
        /// It defines whether method should be looked up as method by settings.<br/>
        /// Should be lookup only when settings are defined as method.
        /// </summary>
        public bool ApplySettingsAsMethod { get; set; }

        public ReportToolMethodPreviewModel MethodPreview { get; set; }
    }
}
