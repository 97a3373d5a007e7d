using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationItemFactory
{
    /// <summary>
    /// Factory that creates marker models from marker assignment entities.
    /// </summary>
    public class MarkerModelFactory : IMarkerModelFactory
    {
        /// <summary>
        /// Marker models are created through this manager rather than constructed directly.
        /// </summary>
        private readonly MarkerManager _markerManager;
        private readonly ICurveRelationships _curveRelationships;

        /// <summary>
        /// MarkerModelFactory constructor
        /// </summary>
        /// <param name="markerManager">MarkerManager</param>
        /// <param name="curveRelationships">ICurveRelationships</param>
        public MarkerModelFactory(MarkerManager markerManager, ICurveRelationships curveRelationships)
        {
            _markerManager = markerManager;
            _curveRelationships = curveRelationships;
        }

        /// <summary>
        /// Creates a new MarkerModel from an entity.
        /// </summary>
        /// <param name="markerModelOwner">The marker model owner who owns the marker model.</param>
        /// <param name="markerAssignmentsEntity">The marker assignments entity to be mapped.</param>
        /// <returns>A new marker model.</returns>
        public MarkerModel CreateMarkerModel(IMarkerModelOwner markerModelOwner, MarkerAssignmentsEntity markerAssignmentsEntity)
        {
            // A null entity is rejected up front; markerModelOwner is passed on unchecked.
            if (markerAssignmentsEntity == null)
                throw new ArgumentNullException(nameof(markerAssignmentsEntity));

            // The entity is wrapped in an assignments model before it is handed to the manager
            // together with the curve relationships.
            var markerAssignmentsModel = new MarkerAssignmentsModel(markerAssignmentsEntity);
            return _markerManager.NewMarkerModel(markerModelOwner, markerAssignmentsModel, _curveRelationships);
        }
    }
}
