/*
 * Measures how well an exponential association model fits one curve's association phase and
 * returns the mean and maximum absolute residual. The curve overload cuts the data between
 * injection start and stop, shifted by the curve's x alignment, and moves it so x starts at 0. It
 * then hands the data to the XyValues overload, which normalizes y, fits and compares.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers.FitProviders
{
    internal static class AssociationExpFitCalculator
    {
        public static ExpFitResults Fit(IKinCurveModel kinCurveModel)
        {
            var curveModel = kinCurveModel.CurveModel;
            var injectionModel = curveModel.Injections.GetInjectionModel(kinCurveModel.InjectionTypeAndIndexModel);
            if (injectionModel?.StopTime == null)
            {
                return new ExpFitResults();
            }

            // Skips the first 3 seconds after injection start. If that would reach or pass the
            // stop time, the window starts at the injection start instead: start 10 and stop 12
            // give 13 ≥ 12, so it starts at 10.
            var startTime = (float)(injectionModel.StartTime + 3);
            var stopTime = (float)injectionModel.StopTime.Value;
            startTime = startTime >= stopTime ? (float)injectionModel.StartTime : startTime;

            var xAlignment = kinCurveModel.KinCurveAlignment.XAlignment;
            // The limits are in injection time, so the alignment is added to select the matching
            // raw x range, which CreateValidXyValues then filters.
            var xyValues = curveModel.XyValues.CreateXyValuesFromX(startTime + xAlignment, stopTime + xAlignment).CreateValidXyValues();
            var xVals = new float[xyValues.XValues.Count];
            if (xyValues.XStart == null)
            {
                return new ExpFitResults();
            }

            for (int i = 0; i < xVals.Length; i++)
            {
                // Rebasing on the first point makes x start at 0; x values 103, 104, 105 become 0,
                // 1, 2.
                xVals[i] = xyValues.XValues[i] - xyValues.XStart.Value;
            }

            return Fit(new XyValues(xVals, xyValues.YValues.ToArray()));
        }

        public static ExpFitResults Fit(XyValues xyValues)
        {
            if (xyValues.Length < 3)
            {
                return new ExpFitResults();
            }

            var expressionModel = new AssociationExpressionModel();
            var xValues = xyValues.XValues.Select(x => (double)x).ToArray();
            var yValues = xyValues.YValues.ToArray();

            var yMin = yValues.Min();
            double yMax = yValues.Max();
            var yDelta = yMax - yMin;
            // A flat curve would divide by zero in the normalization, so it returns residual and
            // maximum of 0 without fitting.
            if (yDelta < double.Epsilon)
            {
                return new ExpFitResults(0, 0);
            }

            // Y is scaled to 0..1 for the fit and the fitted values are scaled back, so residuals
            // are in original units. With yMin 100 and yMax 300, y 200 becomes 0.5 and maps back
            // to 200.
            double NormalizeY(double y)
            {
                return (y - yMin) / yDelta;
            }

            double NormalizeYBack(double y)
            {
                return (y * yDelta) + yMin;
            }

            var normalizedYValues = yValues.Select(NormalizeY).ToArray();
            var curveData = new CustomExpressionCurveData(xValues, normalizedYValues);
            if (!expressionModel.Fit(new[] { curveData }))
            {
                return new ExpFitResults();
            }

            var fittedYValues = expressionModel
                .Calculate(0, xValues)
                .Select(NormalizeYBack)
                .ToArray();
            var diffY = yValues.Zip(fittedYValues, (y1, y2) => Math.Abs(y1 - y2)).ToArray();
            var residual = diffY.Average();
            var residualMax = diffY.Max();

            return new ExpFitResults(residual, residualMax);
        }
    }
}
