/*
 * Answers marker questions for one curve by forwarding each to a shared MarkerModel together with
 * the curve key it was built with, so several curve views can read one marker store. The list
 * methods walk the curve's assigned marker keys in order and map each key to its definition name.
 * AssignedCurveMarkerNames and AssignedExclusionNames split those same keys by whether their
 * definition equals the global or the local exclude definition. Between them they return the names
 * AssignedMarkerDefinitionNames does.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class Markers
    {
        private MarkerModel MarkerModel { get; set; }
        private IKey CurveKey { get; set; }

        public Markers(MarkerModel markerModel, IKey curveKey)
        {
            MarkerModel = markerModel;
            CurveKey = curveKey;
        }

        /// <summary>
        /// For subclasses: copies the references, so the new view reads the same MarkerModel and
        /// key.
        /// </summary>
        protected Markers(Markers markers)
        {
            MarkerModel = markers.MarkerModel;
            CurveKey = markers.CurveKey;
        }

        /// <summary>
        /// Defined through Excluded, so a subclass that overrides only Excluded changes both.
        /// </summary>
        public virtual bool Included => !Excluded;
        public virtual bool Excluded => MarkerModel.IsCurveExcluded(CurveKey);
        public bool IsCurveGloballyExcluded()
        {
            return MarkerModel.IsCurveGloballyExcluded(CurveKey);
        }
        public bool HasCurveAnyMarker()
        {
            return MarkerModel.HasCurveAnyMarker(CurveKey);
        }

        public List<string> AssignedMarkerDefinitionNames()
        {
            // Keeps the order of the assigned keys and does not remove duplicate names; an empty
            // key set gives an empty list.
            var markerDefinitionNames = new List<string>();
            var assignedMarkerKeys = MarkerModel.GetAssignedMarkerKeysOfCurve(CurveKey);
            foreach (var markerKey in assignedMarkerKeys)
            {
                var markerDefinitionName = MarkerModel.GetMarkerDefinitionName(markerKey);
                markerDefinitionNames.Add(markerDefinitionName);
            }
            return markerDefinitionNames;
        }

        public List<string> AssignedCurveMarkerNames()
        {
            var markerDefinitionNames = new List<string>();
            var assignedMarkerKeys = MarkerModel.GetAssignedMarkerKeysOfCurve(CurveKey);
            foreach (var markerKey in assignedMarkerKeys)
            {
                // Exclude external sensorgram information marker
                if (!MarkerModel.MarkerDefinitions.MarkerDefinitionByKeyWithHandlingOfMissingMarkerDefintion(markerKey).Equals(MarkerModel.MarkerDefinitions.GetExcludeGlobalMarkerDefinition)
                    && !MarkerModel.MarkerDefinitions.MarkerDefinitionByKeyWithHandlingOfMissingMarkerDefintion(markerKey).Equals(MarkerModel.MarkerDefinitions.GetExcludeLocalMarkerDefinition))
                {
                    var markerDefinitionName = MarkerModel.GetMarkerDefinitionName(markerKey);
                    markerDefinitionNames.Add(markerDefinitionName);
                }
            }
            return markerDefinitionNames;
        }

        public List<string> AssignedExclusionNames()
        {
            var markerDefinitionNames = new List<string>();
            var assignedMarkerKeys = MarkerModel.GetAssignedMarkerKeysOfCurve(CurveKey);
            foreach (var markerKey in assignedMarkerKeys)
            {
                // Complement of the filter in AssignedCurveMarkerNames: keeps only keys whose
                // definition is the global or the local exclude definition.
                if (MarkerModel.MarkerDefinitions.MarkerDefinitionByKeyWithHandlingOfMissingMarkerDefintion(markerKey).Equals(MarkerModel.MarkerDefinitions.GetExcludeGlobalMarkerDefinition)
                    || MarkerModel.MarkerDefinitions.MarkerDefinitionByKeyWithHandlingOfMissingMarkerDefintion(markerKey).Equals(MarkerModel.MarkerDefinitions.GetExcludeLocalMarkerDefinition))
                {
                    var markerDefinitionName = MarkerModel.GetMarkerDefinitionName(markerKey);
                    markerDefinitionNames.Add(markerDefinitionName);
                }
            }
            return markerDefinitionNames;
        }

        public bool HasCurveThisMarker(Guid thisMarkerKey)
        {
            return MarkerModel.HasCurveThisMarker(CurveKey, thisMarkerKey);
        }
    }
}
