/*
 * Adds a marker to a set of curves, or removes it, and tells listeners which curves changed.
 * GetMarkerDefinitionUsageState sorts the curves into all, none or some carrying a marker.
 * UpdateMarkerAssignmentOfCurves takes that state from its caller and sends a remove request or an
 * add request to the shared MarkerModel. It then raises ExcludeUpdated for exclusion markers or
 * MarkersUpdated for all other markers. The selection-based overloads read the provider's current
 * selection on every call.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    public class CurveMarkerAssignmentModel
    {
        private readonly MarkerModel _markerModel;
        protected ISelectedCurvesProvider Curves { get; }
        public event EventHandler<CurveMarkerUpdateEventArgs> MarkersUpdated;
        public event EventHandler<CurveMarkerUpdateEventArgs> ExcludeUpdated;

        /// <summary>
        /// Only markerModel is null-checked; a null curves provider is accepted here and fails on
        /// the first access to Curves.Selected.
        /// </summary>
        public CurveMarkerAssignmentModel(ISelectedCurvesProvider curves, MarkerModel markerModel)
        {
            if (markerModel == null)
            {
                throw new ArgumentNullException("markerModel");
            }
            Curves = curves;
            _markerModel = markerModel;
        }

        public bool IsAnyCurveSelected
        {
            get { return Curves.Selected.Any(); }
        }

        public bool IsAnySelectedCurveGloballyExcluded
        {
            get { return Curves.Selected.Any(c => c.Markers.IsCurveGloballyExcluded()); }
        }

        public virtual void UpdateMarkerAssignmentOfSelectedCurves(Guid markerKey, MarkerDefinitionUsageState markerDefinitionUsageState)
        {
            UpdateMarkerAssignmentOfCurves(markerKey, markerDefinitionUsageState, Curves.Selected);
        }

        public void UpdateMarkerAssignmentOfCurves(Guid markerKey, MarkerDefinitionUsageState markerDefinitionUsageState, IEnumerable<ICurveModel> curves)
        {
            // The sequence is materialized once so the same curves feed both the assignment
            // requests and the event, even if the source is a lazy query over a changing
            // selection.
            var curveList = curves.ToList();

            var markerAssignmentModels = new List<MarkerAssignmentModel>();
            foreach (var curve in curveList)
            {
                markerAssignmentModels.Add(
                    new MarkerAssignmentModel(curve.CurveKey, markerKey));
            }
            // This is read before the request is sent, so the event choice reflects the marker's
            // type rather than any state the request changes.
            var isExcludeUpdate = _markerModel.IsExcludeMarkerDefinition(markerKey);
            switch (markerDefinitionUsageState)
            {
                // When every curve already has the marker, the action works as a toggle and
                // removes it; the none and some states both add, so a mixed selection ends with
                // the marker on every curve.
                case MarkerDefinitionUsageState.AllSelectedCurvesHasThisMarker:
                    _markerModel.RemoveMarkerAssignmentsRequest(markerAssignmentModels);
                    // GlobalMarkerAssignmentApplied is read after the request returns, so it
                    // carries the marker model's outcome for this request into the exclude event.
                    OnMarkerAssigned(isExcludeUpdate, curveList, _markerModel.GlobalMarkerAssignmentApplied);
                    break;
                case MarkerDefinitionUsageState.NoSelectedCurveHasThisMarker:
                    _markerModel.AddMarkerAssignmentsRequest(markerAssignmentModels);
                    OnMarkerAssigned(isExcludeUpdate, curveList, _markerModel.GlobalMarkerAssignmentApplied);
                    break;
                case MarkerDefinitionUsageState.SomeSelectedCurvesHasThisMarker:
                    _markerModel.AddMarkerAssignmentsRequest(markerAssignmentModels);
                    OnMarkerAssigned(isExcludeUpdate, curveList, _markerModel.GlobalMarkerAssignmentApplied);
                    break;
                // Unrecognised states send no request and raise no event.
                default:
                    break;
            }
        }

        private void OnMarkerAssigned(bool isExcludeUpdate, List<ICurveModel> curveList, bool excludeApplied)
        {
            var changedCurves = curveList.Select(c => c.CurveKey).ToList();
            // Exclusion changes go only to ExcludeUpdated with the applied flag; other markers go
            // only to MarkersUpdated, so each handler sees just its own kind.
            if (isExcludeUpdate)
            {
                RaiseExcludeUpdated(changedCurves, excludeApplied);
                return;
            }
            RaiseMarkersUpdated(changedCurves);
        }

        private void RaiseMarkersUpdated(List<IKey> changedCurves)
        {
            // Ordinary marker updates always report Applied as true.
            MarkersUpdated?.Invoke(this, new CurveMarkerUpdateEventArgs(changedCurves, true));
        }

        private void RaiseExcludeUpdated(List<IKey> changedCurves, bool excludeApplied)
        {
            ExcludeUpdated?.Invoke(this, new CurveMarkerUpdateEventArgs(changedCurves, excludeApplied));
        }

        public MarkerDefinitionUsageState GetMarkerDefinitionUsageState(MarkerDefinitionModel markerDefinition)
        {
            return GetMarkerDefinitionUsageState(markerDefinition, Curves.Selected);
        }

        /// <summary>
        /// The static overload works on any curve sequence, so callers can classify curves that are
        /// not the current selection.
        /// </summary>
        public static MarkerDefinitionUsageState GetMarkerDefinitionUsageState(
            MarkerDefinitionModel markerDefinition, IEnumerable<ICurveModel> curves)
        {
            if (markerDefinition == null)
            {
                throw new ArgumentNullException("markerDefinition");
            }

            // Despite its name this flag becomes true once any curve has the marker, and the next
            // flag becomes true once any curve lacks it. Example: three curves, two with the
            // marker, set both flags, so the result is SomeSelectedCurvesHasThisMarker.
            var hasAllSelectedCurvesTheseMarkers = false;
            var hasSomeSelectedCurvesTheseMarkers = false;
            
            foreach (ICurveModel curveModel in curves)
            {
                hasAllSelectedCurvesTheseMarkers = 
                    hasAllSelectedCurvesTheseMarkers || curveModel.Markers.HasCurveThisMarker(markerDefinition.Key);
                hasSomeSelectedCurvesTheseMarkers = 
                    hasSomeSelectedCurvesTheseMarkers || !curveModel.Markers.HasCurveThisMarker(markerDefinition.Key);
            }
            var hasASelectedCurveWithTheseMarkers = hasAllSelectedCurvesTheseMarkers && !hasSomeSelectedCurvesTheseMarkers;
            var hasNoCurveWithTheseMarkers = !hasAllSelectedCurvesTheseMarkers && hasSomeSelectedCurvesTheseMarkers;
            MarkerDefinitionUsageState usageState;
            if (hasASelectedCurveWithTheseMarkers)
            {
                usageState = MarkerDefinitionUsageState.AllSelectedCurvesHasThisMarker;
            }
            else if (hasNoCurveWithTheseMarkers)
            {
                usageState = MarkerDefinitionUsageState.NoSelectedCurveHasThisMarker;
            }
            else
            {
                // An empty sequence leaves both flags false and also lands here, so classifying no
                // curves gives SomeSelectedCurvesHasThisMarker.
                usageState = MarkerDefinitionUsageState.SomeSelectedCurvesHasThisMarker;
            }
            return usageState;
        }

        public MarkerDefinitionsModel MarkerDefinitions
        {
            get { return _markerModel.MarkerDefinitions; }
        }

        public void EditMarkerDefinitions()
        {
            _markerModel.EditMarkerDefinitions();
        }
    }
}
