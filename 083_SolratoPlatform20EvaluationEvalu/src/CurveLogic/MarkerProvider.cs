/*
 * Answers marker questions for a curve key by passing them to a MarkerModel, and treats inclusion
 * as the negation of exclusion. Assigned markers are split by their definition. Those whose
 * definition equals the global or local exclude definition are reported as exclusion names, and
 * all others as curve marker names. For one curve, the two lists together cover every assigned
 * marker key.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
  public class MarkerProvider : IMarkerProvider
  {
    private readonly MarkerModel _markerModel;

    public MarkerProvider(MarkerModel markerModel) => _markerModel = markerModel;

    public bool Included(IKey curveKey) => !Excluded(curveKey);
    public bool Excluded(IKey curveKey) => _markerModel.IsCurveExcluded(curveKey);
    public bool IsCurveGloballyExcluded(IKey curveKey) => _markerModel.IsCurveGloballyExcluded(curveKey);
    public bool HasCurveAnyMarker(IKey curveKey) => _markerModel.HasCurveAnyMarker(curveKey);

    public List<string> AssignedCurveMarkerNames(IKey curveKey)
    {
      var markerNames = new List<string>();

      // For each assigned key, the definition is looked up twice, once for each exclude
      // comparison. Names are added in the model's key order, with no de-duplication.
      foreach (Guid markerKey in _markerModel.GetAssignedMarkerKeysOfCurve(curveKey))
      {
        if (!_markerModel.MarkerDefinitions.MarkerDefinitionByKeyWithHandlingOfMissingMarkerDefintion(markerKey)
                         .Equals(_markerModel.MarkerDefinitions.GetExcludeGlobalMarkerDefinition) &&
            !_markerModel.MarkerDefinitions.MarkerDefinitionByKeyWithHandlingOfMissingMarkerDefintion(markerKey).Equals(
              _markerModel.MarkerDefinitions.GetExcludeLocalMarkerDefinition))
        {
          string markerName = _markerModel.GetMarkerDefinitionName(markerKey);
          markerNames.Add(markerName);
        }
      }

      return markerNames;
    }

    public List<string> AssignedExclusionNames(IKey curveKey)
    {
      var markerNames = new List<string>();

      // Uses the same test as AssignedCurveMarkerNames without the negation, so each key ends up
      // in exactly one of the two lists.
      foreach (Guid markerKey in _markerModel.GetAssignedMarkerKeysOfCurve(curveKey))
      {
        if (_markerModel.MarkerDefinitions.MarkerDefinitionByKeyWithHandlingOfMissingMarkerDefintion(markerKey)
                        .Equals(_markerModel.MarkerDefinitions.GetExcludeGlobalMarkerDefinition) ||
            _markerModel.MarkerDefinitions.MarkerDefinitionByKeyWithHandlingOfMissingMarkerDefintion(markerKey).Equals(
              _markerModel.MarkerDefinitions.GetExcludeLocalMarkerDefinition))
        {
          string markerName = _markerModel.GetMarkerDefinitionName(markerKey);
          markerNames.Add(markerName);
        }
      }

      return markerNames;
    }

    public bool HasCurveThisMarker(IKey curveKey, Guid thisMarkerKey)
      => _markerModel.HasCurveThisMarker(curveKey, thisMarkerKey);
  }
}
