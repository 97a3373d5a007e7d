/*
 * Calculated-curves provider that never yields any curve, whatever groups it is given.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
	public class EmptyCurveAnalysisCalculatedCurvesDataProvider : ICurveAnalysisCalculatedCurvesDataProvider
	{
		public List<IPlotCalculatedCurveData> ActiveCurves(IEnumerable<CurveGroupModel> groups)
		{
			// A new empty list is made per call, so no list instance is shared between callers.
			return new List<IPlotCalculatedCurveData>();
		}
	}
}
