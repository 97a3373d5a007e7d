/*
 * Holds the curves offered for alignment, wrapping each one in an
 * EpitopeBinningAlignmentCurveModel.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
	internal class EpitopeBinningAlignmentCurvesModel : IEpitopeBinningAlignmentCurves
	{
		private IEnumerable<ICurveModel> _curves;

		public EpitopeBinningAlignmentCurvesModel()
		{
			_curves = new List<ICurveModel>();
		}

		public void SetAlignmentCurves(IEnumerable<ICurveModel> curves)
		{
			// Every curve must implement IAlignableCurveModel for the cast to succeed. The
			// projection is deferred, so new wrappers are built each time AlignmentCurves is
			// enumerated.
			_curves = curves.Select(c => new EpitopeBinningAlignmentCurveModel((IAlignableCurveModel)c));
		}

		public IEnumerable<ICurveModel> AlignmentCurves()
		{
			return _curves;
		}
	}
}
