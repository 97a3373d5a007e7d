/*
 * Builds marker models for evaluation items. It wraps a stored marker-assignments entity in an
 * assignments model, then asks the shared marker manager to create the marker model for the given
 * owner, using the curve relationships supplied at construction. A null entity is rejected with
 * ArgumentNullException before anything is created.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models.EvaluationItemFactory
{
    public class MarkerModelFactory : IMarkerModelFactory
    {
        private readonly MarkerManager _markerManager;
        private readonly ICurveRelationships _curveRelationships;

        public MarkerModelFactory(MarkerManager markerManager, ICurveRelationships curveRelationships)
        {
            _markerManager = markerManager;
            _curveRelationships = curveRelationships;
        }

        /// <summary>
        /// The owner is passed through unchecked; only the entity is tested for null.
        /// </summary>
        public MarkerModel CreateMarkerModel(IMarkerModelOwner markerModelOwner, MarkerAssignmentsEntity markerAssignmentsEntity)
        {
            if (markerAssignmentsEntity == null)
            {
                throw new ArgumentNullException("markerAssignmentsEntity");
            }

            var markerAssignmentModel = new MarkerAssignmentsModel(markerAssignmentsEntity);
            return  _markerManager.NewMarkerModel(markerModelOwner, markerAssignmentModel, _curveRelationships);
        }
    }
}
