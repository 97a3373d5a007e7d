/*
 * Assigns markers for a selection of plot curves, each of which stands for one or more underlying
 * curves.
 */
using System.Linq;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using System;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
	public class PlotCurveMarkerAssignmentModel : CurveMarkerAssignmentModel
	{
		public PlotCurveMarkerAssignmentModel(SelectableCurves curves, MarkerModel markerModel)
			: base(curves, markerModel)
		{
		}

		public override void UpdateMarkerAssignmentOfSelectedCurves(Guid markerKey, MarkerDefinitionUsageState markerDefinitionUsageState)
		{
			BusyMouseCursor.Show();
			// Expands each selected plot curve into its curves and removes duplicates, so a curve
			// shared by two selected pairs is updated once.
			var curves = Curves.Selected.Cast<PlotCurveModel>().SelectMany(pc => pc.Curves()).Distinct();
			UpdateMarkerAssignmentOfCurves(markerKey, markerDefinitionUsageState, curves);
		}
	}
}
