/*
 * Adapts one report type's section of an evaluation entity, either the PowerPoint or the PDF
 * export, to the report tool models. ReportToolEntity picks the section on each access from the
 * fixed ReportType, so every property reads and writes the live entity. The method preview is
 * converted between model and entity through ReportToolMethodPreviewMapper.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.ReportDataExport.Template;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    public class ReportToolDataModel : IEvaluationTemplateReportToolDataModel, IReportToolDataModelForExportModel
    {
        private readonly EvaluationEntity _entity;
        public ReportToolReportType ReportType { get; }

        private bool IsPowerPoint => ReportType == ReportToolReportType.PowerPoint;

        /// <summary>
        /// Any report type other than PowerPoint uses the PortableDocumentFormatExport section.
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
            // Maps on every get and every set, so the entity always stores the entity form of the
            // preview.
            get { return ReportToolMethodPreviewMapper.MapToModel(ReportToolEntity.MethodPreview); }
            set { ReportToolEntity.MethodPreview = ReportToolMethodPreviewMapper.MapToEntity(value); }
        }

        public bool ApplyReportToolSettingsAsMethod
        {
            get { return ReportToolEntity.ApplySettingsAsMethod; }
            set { ReportToolEntity.ApplySettingsAsMethod = value; }
        }

        /// <summary>
        /// Clears the apply-as-method flag, then stores the preview entity as given, without the
        /// mapper that ReportToolMethodPreview uses.
        /// </summary>
        public void CommitReportToolSettingEdits(ReportToolMethodPreviewEntity methodPreview)
        {
            ApplyReportToolSettingsAsMethod = false;
            ReportToolEntity.MethodPreview = methodPreview;
        }
    }
}
