using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    /// <summary>
    /// Specifies a Evaluation data manager.
    /// </summary>
    public interface IEvaluationDataManager : IAuditTrailDataProvider
    {
        /// <summary>
        /// Occurs when the underlying evaluation data source has changed, and a refresh is warranted.
        /// </summary>
        event EventHandler EvaluationChanged;

        /// <summary>
        /// The unique identifier of the evaluation.
        /// </summary>
        Guid EvaluationId { get; }

        /// <summary>
        /// The name of the evaluation.
        /// </summary>
        string EvaluationName { get; }

        /// <summary>
        /// The description of the evaluation.
        /// </summary>
        string EvaluationDescription { get; }

        /// <summary>
        /// The loaded evaluation data.
        /// </summary>
        EvaluationData EvaluationData { get; }

        /// <summary>
        /// The evaluation template data manager of the evaluation.
        /// </summary>
        IEvaluationTemplateDataManager EvaluationTemplateDataManager { get; }

        /// <summary>
        /// The evaluation's marker templates.
        /// </summary>
        IMarkerTemplates MarkerTemplates { get; }

        /// <summary>
        /// Reads the evaluation's last-used (or default) fit model settings.
        /// </summary>
        IEnumerable<FitSettingsEntity> ReadDefaultFitModelSettings();

        /// <summary>
        /// Open runs, and apply an evaluation template on the data.
        /// </summary>
        OpenResult OpenRunsAndApplyEvaluationTemplate(List<Guid> runIds, Guid evaluationTemplateId);

        /// <summary>
        /// Open runs, and apply an evaluation template on the data.
        /// </summary>
        OpenResult OpenRunsAndApplyEvaluationTemplate(List<Guid> runIds,
            PredefinedEvaluationMethodFile predefinedEvaluationMethodFile);

        /// <summary>
        /// Open runs from a method published in LIMS and apply an evaluation template on the data.
        /// </summary>
        OpenResult OpenRunsAndApplyEvaluationTemplate(
            List<Guid> runIds,
            Guid publishedProcedureId,
            int publishedProcedureVersion);

        /// <summary>
        /// Open an evaluation.
        /// </summary>
        OpenResult OpenEvaluation(Guid evaluationId);

        /// <summary>
        /// Open a version of an evaluation.
        /// </summary>
        OpenResult OpenEvaluationVersion(Guid evaluationId, int versionNumber);

        /// <summary>
        /// Save the evaluation to the same name as previously opened.
        /// </summary>
        bool Save();

        /// <summary>
        /// Save the evaluation.
        /// </summary>
        bool SaveAs(string name, Guid folderId, string description);

        /// <summary>
        /// Save a new version of the evaluation.
        /// </summary>
        bool SaveVersion(string comment);

        /// <summary>
        /// Save a new version of the evaluation as the specified name.
        /// </summary>
        bool SaveVersionAs(string name, Guid folderId, string description, string comment);

        /// <summary>
        /// Close the evaluation.
        /// </summary>
        void Close();

        /// <summary>
        /// Whether the evaluation is new and unsaved.
        /// </summary>
        bool IsNewUnsavedEvaluation();

        /// <summary>
        /// Whether there are any unsaved changes.
        /// </summary>
        bool HasUnsavedChanges();

        /// <summary>
        /// Whether the evaluation has unsaved draft version changes.
        /// </summary>
        bool HasDraftVersion { get; }
    }
}
