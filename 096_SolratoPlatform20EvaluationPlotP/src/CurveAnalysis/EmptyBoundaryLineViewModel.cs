/*
 * Boundary line view model that always reports no boundaries, whatever groups it is asked about.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
	public class EmptyBoundaryLineViewModel : PropertyChangedNotifier, IBoundaryLineViewModel
	{
		public List<IBoundaryViewModel> ActiveBoundaries(IEnumerable<CurveGroupModel> groups)
		{
			// The groups are ignored and a fresh empty list is returned on each call, so a caller
			// may change it without affecting other callers.
			return new List<IBoundaryViewModel>();
		}

		public ReadOnlyCollection<IReferenceLineConnectorCallback> ReferenceLineConnectorCallback { get; set; }
	}
}
