/*
 * Corrects a response by evaluating the nearest correction curves before and after a cycle, then
 * interpolating linearly between their values by cycle number. If one curve yields NaN, the other
 * curve's value is used instead.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.SolventCorrector
{
	public class WeightedCorrector : ISolventCorrector
	{
		private readonly SolventCorrectionCurve _previous;
		private readonly SolventCorrectionCurve _following;
		private readonly int _extrapolationRange;

		public IEnumerable<ICurveDataModel> SourceCurves { get; }

		public WeightedCorrector(SolventCorrectionCurve previous, SolventCorrectionCurve following, int extrapolationRange)
		{
			_extrapolationRange = extrapolationRange;
			_previous = previous;
			_following = following;
			SourceCurves = new List<ICurveDataModel> { _previous.RefSubCurve, _following.RefSubCurve };
		}

		public double Correct(double refSubResponse, double refResponse, double baselineResponse, int cycle)
		{
			return refSubResponse - CorrectWeighted(refResponse - baselineResponse, cycle);
		}

		private double CorrectWeighted(double value, int cycle)
		{
			var vPrev = _previous.Correct(value, _extrapolationRange);
			var vNext = _following.Correct(value, _extrapolationRange);

			// If both curves give NaN, vNext is returned, so the result is NaN.
			if (double.IsNaN(vPrev))
				return vNext;

			if (double.IsNaN(vNext))
				return vPrev;

			return Interpolate(_previous.CycleNumber, vPrev, _following.CycleNumber, vNext, cycle);
		}

		/// <summary>
		/// Example: previous curve at cycle 4 gives 2, following curve at cycle 8 gives 6; for
		/// cycle 5 the result is 2 + 4·(1/4) = 3. When built by SolventCorrectorFactory, x0 &lt; x
		/// &lt; x1, so the weight lies between 0 and 1.
		/// </summary>
		private static double Interpolate(double x0, double y0, double x1, double y1, double x)
		{
			return y0 + (y1 - y0) * ((x - x0) / (x1 - x0));
		}
	}
}
