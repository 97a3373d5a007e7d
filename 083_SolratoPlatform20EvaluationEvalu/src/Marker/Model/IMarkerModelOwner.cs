using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    /// <summary>
    /// Interface for the owner of a MarkerModel.
    /// Written to make the )mess less messy.
    /// </summary>
    public interface IMarkerModelOwner : ICurveExcludeAuditTrailLogger
    {
        /// <summary>
        /// Owner of a MarkerModel; it also logs curve exclusions through
        /// ICurveExcludeAuditTrailLogger.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// True while exclusion changes are still waiting to be applied.
        /// </summary>
        bool HasPendingCurveExcludeUpdates { get; }

        /// <summary>
        /// Source and destination for changed exclusions.
        /// </summary>
        /// <param name="changedMarkerAssignments">Changed marker assignments</param>
        /// <param name="isRemoval">Is removal</param>
        /// <returns>pending update state</returns>
        bool HasPendingCurveExcludeUpdatesForChangedExclusions(
            IEnumerable<MarkerAssignmentModel> changedMarkerAssignments,
            bool isRemoval);

        /// <summary>
        /// Notification that the pending exclusion state may have changed; owners re-read
        /// HasPendingCurveExcludeUpdates.
        /// </summary>
        void PendingCurveExcludeStatusChanged();

        /// <summary>
        /// Gets the assignments denied for adding or removing, never for move.
        /// </summary>
        /// <returns>Marker assignments</returns>
        IEnumerable<MarkerAssignmentModel> DeniedAssignments(
            IEnumerable<MarkerAssignmentModel> assignments,
            bool isRemove,
            bool isRequestingMarkerModel);
    }
}
