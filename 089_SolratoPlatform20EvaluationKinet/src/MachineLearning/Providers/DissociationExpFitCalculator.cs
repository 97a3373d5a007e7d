/*
 * Fits an exponential dissociation expression to a curve and reports the mean and the maximum
 * absolute deviation between the data and the fit. The kinetic overload cuts out the dissociation
 * window from the injection times, applies the curve's x alignment and shifts x to start at zero.
 * It then hands the points to the XyValues overload, which normalizes y, fits, scales the result
 * back and compares. Missing times, too few points or a failed fit give default(ExpFitResults).
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
	internal static class DissociationExpFitCalculator
	{
		public static ExpFitResults Fit(IKinCurveModel kinCurveModel)
		{
			var curveModel = kinCurveModel.CurveModel;
			var injectionModel = curveModel.Injections.GetInjectionModel(kinCurveModel.InjectionTypeAndIndexModel);
			if (injectionModel?.StopTime == null || injectionModel.DissociationEndTime == null) return default(ExpFitResults);

			// The window starts 3 x units after injection stop. For example, stop 100 and end 200
			// give 103 to 200. If the end is 103 or earlier, the window falls back to starting at
			// 100.
			var xStart = (float)(injectionModel.StopTime + 3);
			var xEnd = (float)injectionModel.DissociationEndTime;
			xStart = xStart < xEnd ? xStart : (float)injectionModel.StopTime;
			var xAlignment = kinCurveModel.KinCurveAlignment.XAlignment;
			// The window is in injection time, so the alignment offset maps it onto the curve's
			// raw x values.
			var xyValues = curveModel.XyValues.CreateXyValuesFromX(xStart + xAlignment, xEnd + xAlignment).CreateValidXyValues();
			var xValues = new float[xyValues.XValues.Count];
			if (!xyValues.XStart.HasValue) return default(ExpFitResults);
			// Rebasing makes the first point x = 0. For example, 103.5, 104, 104.5 become 0, 0.5,
			// 1.
			for (var i = 0; i < xValues.Length; i++) xValues[i] = xyValues.XValues[i] - xyValues.XStart.Value;
			return Fit(new XyValues(xValues, xyValues.YValues.ToArray()));
		}

		public static ExpFitResults Fit(XyValues xyValues)
		{
			// Fewer than three points are not fitted.
			if (xyValues.Length < 3) return default(ExpFitResults);

			var expression = new DissociationExpressionModel();
			var x = xyValues.XValues.Select(v => (double)v).ToArray();
			var y = xyValues.YValues.ToArray();
			var yMin = y.Min();
			var yMax = y.Max();
			var yDelta = yMax - yMin;
			// A flat curve gets zero deviations instead of a fit, which also avoids dividing by a
			// zero span below.
			if (yDelta < double.Epsilon) return new ExpFitResults(0.0, 0.0);

			// Scales y into 0..1. For example, with yMin 10 and yMax 30, the value 20 becomes 0.5.
			var yAdjusted = y.Select(yy => (yy - yMin)/yDelta).ToArray();
			var expressionCurveData = new CustomExpressionCurveData(x, yAdjusted);
			if (!expression.Fit(new[] {expressionCurveData})) return default(ExpFitResults);
			// Evaluates the fitted expression at the original x and undoes the scaling, so an
			// adjusted value of 0.5 maps back to 20.
			var currentYAdjusted = expression.Calculate(0, x).Select(yy => yy * yDelta + yMin).ToArray();
			var deltaY = y.Zip(currentYAdjusted, (y1, y2) => Math.Abs(y1 - y2)).ToArray();
			var average = deltaY.Average();
			var maxDelta = deltaY.Max();
			return new ExpFitResults(average, maxDelta);
		}
	}
}
