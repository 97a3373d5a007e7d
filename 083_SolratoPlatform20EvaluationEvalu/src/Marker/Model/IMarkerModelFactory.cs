/*
 * Builds a MarkerModel from a data-layer MarkerAssignmentsEntity together with the given
 * IMarkerModelOwner, so callers need not know how the model is constructed.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    /// <summary>
    /// Creates <see cref="MarkerModel"/>.
    /// </summary>
    public interface IMarkerModelFactory
    {
        MarkerModel CreateMarkerModel(
            IMarkerModelOwner markerModelOwner,
            MarkerAssignmentsEntity markerAssignmentsEntity);
    }
}
