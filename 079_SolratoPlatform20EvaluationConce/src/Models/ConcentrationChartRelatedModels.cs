/*
 * Bundles a concentration chart model with its selectable curves and its curve-to-marker
 * assignments, so the three can be handed around as one group. The constructor stores the
 * references as given and never checks them for null.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class ConcentrationChartRelatedModels
    {
        public ConcentrationChartModel Chart { get; }

        public SelectableCurves Curves { get; }

        public CurveMarkerAssignmentModel MarkerAssignments { get; }

        public ConcentrationChartRelatedModels(ConcentrationChartModel chart, SelectableCurves curves, CurveMarkerAssignmentModel markerAssignments)
        {
            Chart = chart;
            Curves = curves;
            MarkerAssignments = markerAssignments;
        }
    }
}
