/*
 * Reports whether an evaluation has unsaved work or pending result updates that should stop an
 * export. The unsaved-changes status is decided in a fixed order: if the procedure is not a GxP
 * published procedure, the result is always None. Otherwise unsaved data changes take priority
 * over an existing draft version. Pending result updates are reported separately.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models;

public class EvaluationUnsavedChangesChecker : IEvaluationUnsavedChangesChecker
{
    private readonly IEvaluationDataManager _evaluationDataManager;
    private readonly bool _isGxpPublishedProcedure;
    private readonly IPendingResultStatusProvider _pendingResultStatusProvider;

    public EvaluationUnsavedChangesChecker(IEvaluationDataManager evaluationDataManager,
        bool isGxpPublishedProcedure, IPendingResultStatusProvider pendingResultStatusProvider)
    {
        _evaluationDataManager = evaluationDataManager;
        _isGxpPublishedProcedure = isGxpPublishedProcedure;
        _pendingResultStatusProvider = pendingResultStatusProvider;
    }

    public bool HasUnsavedChangesIgnoreReportExportSettings => _evaluationDataManager.HasUnsavedChanges();

    public bool HasDraftVersion => _evaluationDataManager.HasDraftVersion;

    public PendingResultUpdatesStatus PendingResultUpdatesPreventingExportStatus
    {
        get
        {
            // A missing provider counts the same as having no pending updates, so a null provider
            // is allowed here.
            if (_pendingResultStatusProvider != null && _pendingResultStatusProvider.HasPendingResultUpdates)
                return PendingResultUpdatesStatus.PendingResultUpdates;
            return PendingResultUpdatesStatus.None;
        }
    }

    public UnsavedChangesStatus UnsavedChangesPreventingGxPExportStatus
    {
        get
        {
            if (!_isGxpPublishedProcedure)
                return UnsavedChangesStatus.None;
            if (HasUnsavedChangesIgnoreReportExportSettings)
                return UnsavedChangesStatus.UnsavedChanges;
            // This is reached only when there are no unsaved data changes, so a draft version on
            // its own gives UnsavedVersionChanges.
            return HasDraftVersion ? UnsavedChangesStatus.UnsavedVersionChanges : UnsavedChangesStatus.None;
        }
    }
}
