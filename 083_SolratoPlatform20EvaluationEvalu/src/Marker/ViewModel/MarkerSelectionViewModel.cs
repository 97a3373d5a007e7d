/*
 * Presents one marker definition as a three-state check row for the curves currently selected in
 * the assignment model. Its checked and enabled states are computed from the model on each read,
 * and MarkerStateUpdated makes bindings read them again. Setting the checked state hands the
 * definition's key and its current usage state to the model, which updates the selected curves.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel
{
    public class MarkerSelectionViewModel : PropertyChangedNotifier
    {
        private readonly MarkerDefinitionModel _definition;
        private readonly CurveMarkerAssignmentModel _model;
        private readonly bool _isExcludeLocal;

        public string DisplayName => _definition.Name;

        /// <summary>
        /// The assigned value is ignored, which the suppression covers. What the assignment does
        /// depends on the usage state the model reports, not on the new check value.
        /// </summary>
        [SuppressMessage("Microsoft.Usage","CA1801:ReviewUnusedParameters",MessageId = "value")]
        public bool? IsAppliedToCurrentSelection
        {
            get => CurrentState(_definition);
            set => UpdateState(_definition);
        }

        /// <summary>
        /// The local exclude row is enabled only when curves are selected and the global exclude
        /// marker is neither on all nor on some of them. For example, if any selected curve carries
        /// the global exclude marker, the local row is disabled.
        /// </summary>
        public bool IsEnabled =>
            _isExcludeLocal
                ? _model.IsAnyCurveSelected
                  && !SomeHaveThisMarker(_model.MarkerDefinitions.GetExcludeGlobalMarkerDefinition)
                  && !AllHaveThisMarker(_model.MarkerDefinitions.GetExcludeGlobalMarkerDefinition)
                : _model.IsAnyCurveSelected;

        public MarkerSelectionViewModel(MarkerDefinitionModel definition, CurveMarkerAssignmentModel model)
            : this(definition, model, false)
        {
        }

        public MarkerSelectionViewModel(MarkerDefinitionModel definition, CurveMarkerAssignmentModel model, bool isExcludeLocal)
        {
            _definition = definition;
            _model = model;
            _isExcludeLocal = isExcludeLocal;
        }

        private void UpdateState(MarkerDefinitionModel definition)
        {
            BusyMouseCursor.Show();
            _model.UpdateMarkerAssignmentOfSelectedCurves(definition.Key, _model.GetMarkerDefinitionUsageState(definition));
        }

        /// <summary>
        /// Maps usage to a check value: no selection or no marked curve gives false, all marked
        /// gives true, and a mix gives null, the indeterminate state.
        /// </summary>
        private bool? CurrentState(MarkerDefinitionModel definition)
        {
            if (!_model.IsAnyCurveSelected)
            {
                return false;
            }

            if (AllHaveThisMarker(definition))
            {
                return true;
            }

            if (SomeHaveThisMarker(definition))
            {
                return null;
            }

            return false;
        }

        private bool AllHaveThisMarker(MarkerDefinitionModel markerDefinition)
        {
            return _model.GetMarkerDefinitionUsageState(markerDefinition) ==
                       MarkerDefinitionUsageState.AllSelectedCurvesHasThisMarker;
        }

        private bool SomeHaveThisMarker(MarkerDefinitionModel markerDefinition)
        {
            return _model.GetMarkerDefinitionUsageState(markerDefinition) ==
                       MarkerDefinitionUsageState.SomeSelectedCurvesHasThisMarker;
        }

        public void MarkerStateUpdated()
        {
            RaisePropertyChanged(() => IsAppliedToCurrentSelection);
            RaisePropertyChanged(() => IsEnabled);
        }
    }
}
