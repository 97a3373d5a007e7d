/*
 * Adds or removes the local exclude-curve marker on a set of curves through the marker model's
 * assignment requests. Each method looks up the key of the ExcludeCurveLocal marker definition and
 * builds one assignment for each curve whose marker state must change. It sends a single request
 * only when at least one curve qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    public sealed class LocalCurveExcludeProvider : ILocalCurveExcludeProvider
    {
        private readonly MarkerModel _markerModel;

        public LocalCurveExcludeProvider(MarkerModel markerModel)
        {
            _markerModel = markerModel;
        }

        public void AddExcludeCurveLocal(IEnumerable<IKey> curveKeys)
        {
            // First throws if the marker model has no definition of type ExcludeCurveLocal.
            var excludeCurveLocalKey = _markerModel.MarkerDefinitionList
                .First(m => m.MarkerDefinitionType == MarkerDefinitionType.ExcludeCurveLocal).Key;
            // Curves that already carry the marker are skipped, so the add request never assigns
            // it to them again. ToList enumerates curveKeys only once.
            var markerAssignmentModels = curveKeys
                .Where(c => !_markerModel.HasCurveThisMarker(c, excludeCurveLocalKey))
                .Select(c => new MarkerAssignmentModel(c, excludeCurveLocalKey)).ToList();
            if (markerAssignmentModels.Any())
            {
                _markerModel.AddMarkerAssignmentsRequest(markerAssignmentModels);
            }
        }

        public void RemoveExcludeCurveLocal(IEnumerable<IKey> curveKeys)
        {
            var excludeCurveLocalKey = _markerModel.MarkerDefinitionList
                .First(m => m.MarkerDefinitionType == MarkerDefinitionType.ExcludeCurveLocal).Key;
            // Only curves that carry the marker are listed, so removal never asks for an
            // assignment that doesn't exist.
            var markerAssignmentModels = curveKeys
                .Where(c => _markerModel.HasCurveThisMarker(c, excludeCurveLocalKey))
                .Select(c => new MarkerAssignmentModel(c, excludeCurveLocalKey)).ToList();
            if (markerAssignmentModels.Any())
            {
                _markerModel.RemoveMarkerAssignmentsRequest(markerAssignmentModels);
            }
        }
    }
}
