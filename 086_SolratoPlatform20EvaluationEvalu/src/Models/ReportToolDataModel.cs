/*
 * Gives report export code read and write access to the report tool section of an evaluation
 * entity. It picks the PowerPoint or the PDF export section by the report type fixed at
 * construction. Every property reads or writes straight through to that section, so changes land
 * in the entity itself. The method preview is mapped between entity and model on each access.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.ReportDataExport.Template;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public class ReportToolDataModel : IReportToolDataModelForExportModel
    {
        private readonly EvaluationEntity _entity;

        public ReportToolReportType ReportType { get; }

        private bool IsPowerPoint => ReportType == ReportToolReportType.PowerPoint;

        /// <summary>
        /// Any report type other than PowerPoint selects PortableDocumentFormatExport.
        /// </summary>
        private ReportToolEntity ReportToolEntity => IsPowerPoint ? _entity.PowerPointExport : _entity.PortableDocumentFormatExport;

        public ReportToolDataModel(ReportToolReportType reportType, EvaluationEntity entity)
        {
            ReportType = reportType;
            _entity = entity;
        }

        public ReportToolSettingsEntity ReportToolSettings
        {
            get { return ReportToolEntity.Settings; }
            set { ReportToolEntity.Settings = value; }
        }

        public ReportToolMethodPreviewModel ReportToolMethodPreview
        {
            get { return ReportToolMethodPreviewMapper.MapToModel(ReportToolEntity.MethodPreview); }
            set { ReportToolEntity.MethodPreview = ReportToolMethodPreviewMapper.MapToEntity(value); }
        }

        public bool ApplyReportToolSettingsAsMethod
        {
            get { return ReportToolEntity.ApplySettingsAsMethod; }
            set { ReportToolEntity.ApplySettingsAsMethod = value; }
        }

        public void CommitReportToolSettingEdits(ReportToolMethodPreviewEntity methodPreview)
        {
            // Committing clears the apply-as-method flag, then stores the given preview entity as
            // is, without the mapping the property uses.
            ApplyReportToolSettingsAsMethod = false;
            ReportToolEntity.MethodPreview = methodPreview;
        }
    }
}
