/*
 * Fits a straight line to the association phase of one curve and returns the mean absolute
 * residual and the slope. The curve overload selects the window, adds the x alignment and filters
 * points through CreateValidXyValues. It then calls the XyValues overload, which runs the
 * regression. Unlike the exponential calculator, x is not rebased to zero.
 */
using System;
using System.Linq;
using Solrato.BelbeZo;
using Solrato.BelbeZo.Expressions;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers.FitProviders
{
    /// <summary>
    /// Fits the association phase from 7 seconds after injection start to 5 seconds before injection stop.
    /// </summary>
    internal static class AssociationLinearFitCalculator
    {
        public static AssociationLinearFitResults Fit(IKinCurveModel kinCurveModel)
        {
            var curveModel = kinCurveModel.CurveModel;
            var injectionModel = curveModel.Injections.GetInjectionModel(kinCurveModel.InjectionTypeAndIndexModel);
            if (injectionModel?.StopTime == null)
            {
                return new AssociationLinearFitResults();
            }

            var startTime = (float)(injectionModel.StartTime + 7);
            // With start 10 and stop 70 the window is 17 to 65, and both limits are then shifted
            // by the x alignment to match the raw data.
            var stopTime = (float)(injectionModel.StopTime.Value - 5);

            var xAlignment = kinCurveModel.KinCurveAlignment.XAlignment;
            var xyValues = curveModel.XyValues
                .CreateXyValuesFromX(startTime + xAlignment, stopTime + xAlignment)
                .CreateValidXyValues();
            return Fit(xyValues);
        }

        public static AssociationLinearFitResults Fit(XyValues xyValues)
        {
            // Fewer than 3 points give the default result, and no regression is attempted.
            if (xyValues.Length < 3)
            {
                return new AssociationLinearFitResults();
            }

            var expression = new LinearRegressionExpression();
            var xValues = xyValues.XValues.Select(x => (double)x).ToArray();
            var yValues = xyValues.YValues.ToArray();

            double[] diffY;
            // Fitting and evaluation are both inside the try, so a BelbeZoException from
            // either gives an empty result.
            try
            {
                expression.Fit(xValues, yValues);
                var fitCurveYValues = expression.Calculate(xValues);
                diffY = yValues.Zip(fitCurveYValues,
                    (y1, y2) => Math.Abs(y1 - y2)).ToArray();
            }
            catch (BelbeZoException)
            {
                return new AssociationLinearFitResults();
            }

            // The residual is the mean absolute difference between measured and fitted y. The
            // slope is read from the expression only after the fit succeeded.
            var residual = diffY.Average();
            var slope = expression.Slope;

            return new AssociationLinearFitResults(residual, slope);
        }
    }
}
