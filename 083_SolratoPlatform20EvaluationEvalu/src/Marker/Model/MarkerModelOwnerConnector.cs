/*
 * Passes every IMarkerModelOwner and ICurveExcludeAuditTrailLogger member on to an owner attached
 * later through ConnectMarkerModelOwner, so the connector can be handed out before that owner
 * exists. Any member used before an owner is attached throws InvalidOperationException instead of
 * a null reference error. Calling ConnectMarkerModelOwner again replaces the owner, and passing
 * null puts the connector back into the unconnected state.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    public class MarkerModelOwnerConnector : IMarkerModelOwner, ICurveExcludeAuditTrailLogger
    {
        private IMarkerModelOwner _markerModelOwner;

        /// <summary>
        /// Every forwarding member goes through this guard, so calling any of them before
        /// connecting fails with a clear message.
        /// </summary>
        private IMarkerModelOwner MarkerModelOwner
        {
            get
            {
                if (_markerModelOwner == null)
                {
                    throw new System.InvalidOperationException("No marker model owner has been connected.");
                }
                return _markerModelOwner;
            }
        }

        /// <summary>
        /// No null check is made here; a null owner is only detected when a member is next used.
        /// </summary>
        public void ConnectMarkerModelOwner(IMarkerModelOwner markerModelOwner)
        {
            _markerModelOwner = markerModelOwner;
        }

        public void LogCurveExcluded(IKey curveKey)
        {
            MarkerModelOwner.LogCurveExcluded(curveKey);
        }

        public void LogCurveIncluded(IKey curveKey)
        {
            MarkerModelOwner.LogCurveIncluded(curveKey);
        }

        public string Name
        {
            get { return MarkerModelOwner.Name; }
        }

        public bool HasPendingCurveExcludeUpdates
        {
            get
            {
                return MarkerModelOwner.HasPendingCurveExcludeUpdates;
            }
        }

        public bool HasPendingCurveExcludeUpdatesForChangedExclusions(IEnumerable<MarkerAssignmentModel> changedMarkerAssignments, bool isRemoval)
        {
            return MarkerModelOwner.HasPendingCurveExcludeUpdatesForChangedExclusions(changedMarkerAssignments, isRemoval);
        }

        public void PendingCurveExcludeStatusChanged()
        {
            MarkerModelOwner.PendingCurveExcludeStatusChanged();
        }

        /// <summary>
        /// The result, including any lazy enumeration, comes straight from the connected owner.
        /// </summary>
        public IEnumerable<MarkerAssignmentModel> DeniedAssignments(IEnumerable<MarkerAssignmentModel> assignments, bool isRemove, bool isRequestingMarkerModel)
        {
            return MarkerModelOwner.DeniedAssignments(assignments, isRemove, isRequestingMarkerModel);
        }
    }
}
