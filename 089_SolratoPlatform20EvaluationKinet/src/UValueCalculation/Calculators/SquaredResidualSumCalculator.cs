/*
 * Sums the squared residuals of a kinetics fit over every included sample curve. For each curve it
 * takes the measured points inside that curve's time limits, computes the model's y at the same x
 * values, and adds (measured − calculated)² for each point where both values are finite. For
 * example, measured 1.0 and 2.0 against calculated 0.5 and 2.5 give 0.25 + 0.25 = 0.5. With no
 * included curves the result is 0.0. The result is null when no valid fit exists or the model
 * curve cannot be computed.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Calculators
{
    class SquaredResidualSumCalculator : ISquaredResidualSumCalculator
    {
        private readonly FitModelKinetics _fitModel;

        public SquaredResidualSumCalculator(FitModelKinetics fitModel)
        {
            _fitModel = fitModel;
        }

        public Double? Calculate()
        {
            // A missing or invalid fit has no residuals to measure, so null is returned rather
            // than zero.
            if (_fitModel == null || !_fitModel.Results.IsValid)
            {
                return null;
            }

            var distanceSquaredSum = 0.0;
            foreach (var kinCurveModel in _fitModel.Series.AllIncludedSampleCurves)
            {
                // Each curve can have its own time window, so only the points the fit used are
                // compared.
                var timeLimits = _fitModel.Settings.GetTimeLimits(kinCurveModel);
                var arrayResults = kinCurveModel.XyValues.CreateArrays(timeLimits.StartTime, timeLimits.StopTime, true);
                var xValues = arrayResults.XValues();
                var yValues = arrayResults.YValues();
                Double[] calculatedYValues;
                // An arithmetic failure on any one curve makes the whole sum null, and curves
                // summed earlier are discarded.
                try
                {
                    calculatedYValues = new CurveCalculatorKinetics(_fitModel, kinCurveModel).Calculate(xValues);
                }
                catch (ArithmeticException)
                {
                    // The U-value can't be calculated due to problems with calculating the residuals.
                    return null;
                }
                for (var index = 0; index < xValues.Length; index++)
                {
                    var y1 = yValues[index];
                    var y2 = calculatedYValues[index];
                    // Points where either value is NaN or infinite are skipped rather than added,
                    // so one bad point does not turn the sum into NaN.
                    if (IsValid(y1) && IsValid(y2))
                    {
                        var distance = y1 - y2;
                        distanceSquaredSum += distance * distance;
                    }
                }
            }

            return distanceSquaredSum;
        }

        private static bool IsValid(Double value)
        {
            return !Double.IsNaN(value) && !Double.IsInfinity(value);
        }
    }
}
