/*
 * Tells whether an evaluation has unsaved work, and whether that work or pending result updates
 * should block an export. It combines the data manager's unsaved-change and draft-version flags
 * with a GxP flag fixed at construction. Plain unsaved changes are checked before the draft
 * version, so an evaluation with both reports UnsavedChanges.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using IPendingResultStatusProvider = Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.IPendingResultStatusProvider;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public class EvaluationUnsavedChangesChecker : IEvaluationUnsavedChangesChecker
    {
        private readonly IEvaluationDataManager _evaluationDataManager;
        private readonly bool _isGxpPublishedProcedure;
        private readonly IPendingResultStatusProvider _pendingResultStatusProvider;

        public EvaluationUnsavedChangesChecker(IEvaluationDataManager evaluationDataManager, bool isGxpPublishedProcedure,
            IPendingResultStatusProvider pendingResultStatusProvider)
        {
            _evaluationDataManager = evaluationDataManager;
            _isGxpPublishedProcedure = isGxpPublishedProcedure;
            _pendingResultStatusProvider = pendingResultStatusProvider;
        }

        /// <summary>
        /// Reflects only the data manager's own unsaved flag; a draft version alone does not make
        /// this true.
        /// </summary>
        public bool HasUnsavedChangesIgnoreReportExportSettings => _evaluationDataManager.HasUnsavedChanges();

        /// <summary>
        /// True when there are edits or a draft version exists; either one alone is enough.
        /// </summary>
        public bool HasUnsavedEvaluationVersion => HasUnsavedChangesIgnoreReportExportSettings || HasDraftVersion;

        /// <summary>
        /// A null pending-result provider counts as having no pending updates, so the status is
        /// None.
        /// </summary>
        public PendingResultUpdatesStatus PendingResultUpdatesPreventingExportStatus =>
            _pendingResultStatusProvider != null && _pendingResultStatusProvider.HasPendingResultUpdates
                ? PendingResultUpdatesStatus.PendingResultUpdates
                : PendingResultUpdatesStatus.None;

        public UnsavedChangesStatus UnsavedChangesPreventingGxPExportStatus
        {
            get
            {
                // Outside a GxP published procedure this status is always None, whatever the data
                // manager reports.
                if (_isGxpPublishedProcedure == false)
                    return UnsavedChangesStatus.None;

                if (HasUnsavedChangesIgnoreReportExportSettings)
                    return UnsavedChangesStatus.UnsavedChanges;

                // Reached only when there are no plain edits, so a draft without edits maps to
                // UnsavedVersionChanges.
                if (HasDraftVersion)
                    return UnsavedChangesStatus.UnsavedVersionChanges;

                return UnsavedChangesStatus.None;
            }
        }

        public bool HasDraftVersion => _evaluationDataManager.HasDraftVersion;
    }
}
