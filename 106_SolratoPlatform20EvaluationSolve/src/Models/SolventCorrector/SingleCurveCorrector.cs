/*
 * Corrects a response with a single correction curve, without weighting by cycle.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.SolventCorrector
{
	internal class SingleCurveCorrector : ISolventCorrector
	{
		private readonly int _extrapolationRange;
		private readonly SolventCorrectionCurve _correctionCurve;

		public IEnumerable<ICurveDataModel> SourceCurves { get; }

		public SingleCurveCorrector(SolventCorrectionCurve correctionCurve, int extrapolationRange)
		{
			_extrapolationRange = extrapolationRange;
			_correctionCurve = correctionCurve;
			SourceCurves = new List<ICurveDataModel> { correctionCurve.RefSubCurve };
		}

		/// <summary>
		/// The cycle argument is ignored. For example, with refSub 10, ref 120 and baseline 100,
		/// the curve is evaluated at 20; if that gives 3, the result is 7.
		/// </summary>
		public double Correct(double refSubResponse, double refResponse, double baselineResponse, int cycle)
		{
			return refSubResponse - _correctionCurve.Correct(refResponse - baselineResponse, _extrapolationRange);
		}
	}
}
