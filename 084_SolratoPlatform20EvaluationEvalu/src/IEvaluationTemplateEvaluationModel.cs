using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.ReportDataExport.Template;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models
{
    /// <summary>
    /// The evaluation a template is applied to. It also receives the numbered apply steps through
    /// the sequence callback.
    /// </summary>
    public interface IEvaluationTemplateEvaluationModel : IEvaluationTemplateSequenceCallback
    {
        MarkerManager MarkerManager { get; }
        EvaluationEntity Entity { get; }
        SolventCorrectionModel SolventCorrectionModel { get; }
        IEvaluationTemplateReportToolDataModel GetEvaluationTemplateReportToolDataModel(ReportToolReportType reportType);

        #region Export

        EvaluationExportModel ExportModel { get; }

        #endregion

        IEvaluationTemplateEvaluationItemModelFactory EvaluationItemModelFactory { get; }

        IGxPFeature GxPFeature { get; }

        /// <summary>
        /// Takes away a single evaluation item from the evaluation.
        /// </summary>
        void RemoveItem(EvaluationItemModel evaluationItemModel);
        /// <summary>
        /// Tells whether the variable editor has to be part of the template when a method is
        /// applied.
        /// </summary>
        bool IsVariableEditorRequiredWhenApplyingMethod();
        VariablesModel CreateVariablesModel(IVariablesModelCallback callback, IGxPFeature gxPFeature);

        /// <summary>
        /// Flag which determines if columns in the Variable Editor evaluation item shall be automatically added when PlotItem evaluation item is part of the method.
        /// If this is false, then the EvaluationTemplate will create a message informing the user instead.
        /// </summary>
        bool AllowAutomaticAdditionOfVariableEditorColumns { get; }

        /// <summary>
        /// The AuditTrailLogger could be for :
        /// 1) ProcedureAuditTrailToLocalFileLogger, selected, version and localfileservice
        /// 2) EvaluationAuditTrailToLocalFileLogger, published, version and localfileservice
        /// 3) EvaluationAuditTrailToLocalFileLogger, selected, localfileservice
        /// 4) SimpleAuditTrailLogger (no logging)
        /// </summary>
        IAuditTrailLogger AuditTrailLogger { get; }

        /// <summary>
        /// Applies the template's evaluation items to this evaluation.
        /// </summary>
        void ApplyEvaluationItemsEvaluationTemplate();

        /// <summary>
        /// Collects messages about applying the template, which can then be read from
        /// EvaluationTemplateMessages.
        /// </summary>
        void AddEvaluationTemplateMessages();

        IReadOnlyCollection<EvaluationTemplateMessageModel> EvaluationTemplateMessages { get; }
    }
}
