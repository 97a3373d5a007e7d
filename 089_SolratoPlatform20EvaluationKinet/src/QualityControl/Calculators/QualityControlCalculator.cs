/*
 * Grades a kinetics fit for quality control. Response levels are taken per curve and condensed
 * into one typical signal, and these feed a sequence of static calculators that each fill their
 * own color and message fields on one shared QualityControlResults object. The fit's multi-cycle
 * or single-cycle approach selects the formula used in the response level, typical signal and
 * refractive index steps. Curvature and residuals get fixed blue advice, residual limits depend
 * only on the typical signal, and the U-value step uses the fit's own U-value status and
 * direction. A separate calculator returns empty results for fits that are not graded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Calculators
{
    /// <summary>
    /// Quality control calculator.
    /// </summary>
    internal class QualityControlCalculator : IQualityControlCalculator
    {
        /// <summary>
        /// The fit is read by several sub-calculators, while the constants are used only by the
        /// instrument limits step.
        /// </summary>
        private readonly IQualityControlFit _fit;
        private readonly IQualityControlConstants _constants;

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityControlCalculator" /> class.
        /// </summary>
        /// <param name="fit">The fit model.</param>
        /// <param name="qualityControlConstants">Constants for quality control.</param>
        public QualityControlCalculator(IQualityControlFit fit, IQualityControlConstants qualityControlConstants)
        {
            _fit = fit;
            _constants = qualityControlConstants;
        }

        /// <summary>
        /// Response levels must come first because the typical signal is derived from them, and
        /// both then feed the overload below.
        /// </summary>
        public QualityControlResults Calculate()
        {
            var responseLevels = ResponseLevelCalculator.Calculate(_fit);
            double typicalSignal = TypicalSignalCalculator.Calculate(_fit, responseLevels);
            return Calculate(responseLevels, typicalSignal);
        }

        /// <summary>
        /// Calculates quality control.
        /// </summary>
        /// <returns>The quality control.</returns>
        /// <param name="responseLevels">The response levels.</param>
        /// <param name="typicalSignal">The typical signal.</param>
        public QualityControlResults Calculate(IReadOnlyList<double> responseLevels, double typicalSignal)
        {
            // IsValid is set true here, which sets these results apart from the empty ones of
            // QualityControlNotValidCalculator. Each step below writes only its own fields, so
            // their order does not change the outcome.
            var results = new QualityControlResults() {IsValid = true};
            CurvatureCalculator.Calculate(results);
            ResidualsCalculator.Calculate(results);
            ResidualLimitsCalculator.Calculate(typicalSignal, results);
            InstrumentLimitsCalculator.Calculate(_fit, _constants, results);
            RefractiveIndexCalculator.Calculate(_fit, responseLevels, typicalSignal, results);
            UValueCalculator.Calculate(_fit, typicalSignal, results);

            return results;
        }
    }

    /// <summary>
    /// Quality control calculator for fits not assigned to any other <see cref="IQualityControlCalculator" />.
    /// </summary>
    internal class QualityControlNotValidCalculator : IQualityControlCalculator
    {
        /// <summary>
        /// No sub-calculator runs, so every field of the returned results keeps its default,
        /// IsValid included.
        /// </summary>
        public QualityControlResults Calculate()
        {
            return new QualityControlResults();
        }
    }
    
    /// <summary>
    /// Class to calculate residuals of the results.
    /// </summary>
    internal static class ResidualsCalculator
    {
        /// <summary>
        /// Calculate the residuals and store in the <paramref name="results" />.
        /// </summary>
        /// <param name="results">The results including the residuals.</param>
        public static void Calculate(QualityControlResults results)
        {
            results.ResidualsMessage = QualityControlMessage.ResidualsAdvice;
            results.ResidualsColor = QualityControlResultStatus.Blue;
        }
    }

    /// <summary>
    /// Class to calculate limits of the results.
    /// </summary>
    internal static class ResidualLimitsCalculator
    {
        /// <summary>
        /// Calculate the residual limits.
        /// </summary>
        /// <param name="typicalSignal">The typical signal.</param>
        /// <param name="results">The Quality control result.</param>
        public static void Calculate(double typicalSignal, QualityControlResults results)
        {
            // This is a piecewise linear limit whose pieces meet at the breakpoints: at 50 the
            // first piece gives 1 + 1.5 = 2.5, and at 300 the second gives 2.5 + 6.25 = 8.75,
            // matching the start of the next piece. For example, a typical signal of 100 gives 2.5
            // + 0.025 * 50 = 3.75.
            if (typicalSignal < 50)
            {
                results.ResidualLimitLow = 1 + 0.03 * typicalSignal;
            }
            else if (typicalSignal < 300)
            {
                results.ResidualLimitLow = 2.5 + 0.025 * (typicalSignal - 50);
            }
            else
            {
                results.ResidualLimitLow = 8.75 + 0.02 * (typicalSignal - 300);
            }

            // The high limit adds the square root of the signal to the low limit, so a signal of
            // 100 gives 3.75 + 10 = 13.75. Abs keeps the root defined for a negative signal.
            var std = Math.Sqrt(Math.Abs(typicalSignal));
            results.ResidualLimitHigh = results.ResidualLimitLow + std;
        }
    }

    /// <summary>
    /// Class to calculate the response levels.
    /// </summary>
    internal static class ResponseLevelCalculator
    {
        /// <summary>
        /// Calculates response levels for each fit curve.
        /// </summary>
        /// <param name="fit">The fit model.</param>
        /// <returns>Then list of response levels.</returns>
        public static IReadOnlyList<double> Calculate(IQualityControlFit fit)
        {
            return CalculateIterator(fit).ToList();
        }

        /// <summary>
        /// This is a lazy iterator that Calculate materialises. For any approach other than the two
        /// cases, a curve yields nothing, so the list can then be shorter than the curve list.
        /// </summary>
        private static IEnumerable<double> CalculateIterator(IQualityControlFit fit)
        {
            foreach (var curve in fit.Curves)
            {
                switch (fit.Approach)
                {
                    case QualityControlApproach.MultiCycle:
                        yield return CalculateMultiCycle(curve);
                        break;
                    case QualityControlApproach.SingleCycle:
                        yield return CalculateSingleCycle(curve);
                        break;
                }
            }
        }

        private static double CalculateMultiCycle(IQualityControlCurve curve)
        {
            // Averages the signal in the window from 10 to 5 time units before the first
            // sub-injection stops. An empty window gives NaN, which the typical signal and
            // refractive index steps skip.
            var firstInjectionStopTime = curve.FirstSubInjectionStopTime;
            var arrays = curve.CreateArrays(firstInjectionStopTime - 10, firstInjectionStopTime - 5);

            return arrays.YValues().Length == 0
                ? double.NaN
                : new DoubleValuesCalculator(arrays.YValues()).Mean();
        }

        private static double CalculateSingleCycle(IQualityControlCurve curve)
        {
            // A curve with no positive sampled value counts as level 1 instead of failing on an
            // empty mean.
            var values = DecimateYValues(curve.CreateArrays().YValues()).ToList();
            if (!values.Any())
            {
                return 1;
            }

            var niceValues = new DoubleValuesCalculator(values);
            // This is the sum of mean and median, not an average: the values 2, 4 and 9 give 5 + 4
            // = 9.
            return niceValues.Mean() + niceValues.Median();
        }

        private static IEnumerable<double> DecimateYValues(IReadOnlyCollection<double> yValues)
        {
            // Returns early because with zero values Math.Min(200, 0) would make the step a
            // division by zero.
            if (yValues.Count == 0)
            {
                return Enumerable.Empty<double>();
            }

            // Integer division thins the curve toward 200 samples: 1000 points give a step of 5
            // and keep indices 0, 5, ..., 995, while fewer than 200 points give a step of 1 and
            // keep every index. Non-positive values are dropped after sampling, so fewer samples
            // can remain.
            var stepLength = yValues.Count / Math.Min(200, yValues.Count);
            return yValues.Where((y, i) => i % stepLength == 0 && y > 0);
        }
    }

    /// <summary>
    /// Calculator of refractive index.
    /// </summary>
    internal static class RefractiveIndexCalculator
    {
        /// <summary>
        /// These are the relative share of the signal and the absolute noise allowance that make up
        /// each refractive index threshold.
        /// </summary>
        private const double Fraction = 0.1;
        private const double NoiseLevel = 1;

        /// <summary>
        /// Calculates refractive index and review mark for a fit.
        /// </summary>
        /// <param name="fit">A quality control fit model.</param>
        /// <param name="responseLevels">Response levels for each curve in the fit.</param>
        /// <param name="typicalSignal">The typical signal.</param>
        /// <param name="results">Quality control results.</param>
        public static void Calculate(IQualityControlFit fit, IReadOnlyList<double> responseLevels, double typicalSignal, QualityControlResults results)
        {
            // A constant refractive index term is reported as blue and skips the size check.
            if (fit.IsRIConstant)
            {
                results.RIColor = QualityControlResultStatus.Blue;
                results.RIMessage = QualityControlMessage.RiConstant;
                return;
            }

            // Stays false for an approach that neither case handles, so such a fit is reported
            // green.
            var isRiTooLarge = false;
            switch (fit.Approach)
            {
                case QualityControlApproach.MultiCycle:
                    isRiTooLarge = CalculateMultiCycle(fit, responseLevels);
                    break;
                case QualityControlApproach.SingleCycle:
                    isRiTooLarge = CalculateSingleCycle(fit, typicalSignal);
                    break;
            }

            if (isRiTooLarge)
            {
                results.RIColor = QualityControlResultStatus.Yellow;
                results.RIMessage = QualityControlMessage.RiTooLarge;
                return;
            }

            results.RIColor = QualityControlResultStatus.Green;
            results.RIMessage = QualityControlMessage.RiOkay;
        }

        private static bool CalculateMultiCycle(IQualityControlFit fit, IReadOnlyList<double> responseLevels)
        {
            // i walks responseLevels in step with fit.Curves, relying on one level per curve in
            // the same order.
            var i = 0;
            foreach (var curve in fit.Curves)
            {
                var responseLevel = responseLevels[i];
                // Curves whose level is NaN (an empty pre-stop window) are not checked. Otherwise
                // the first refractive index value must stay within 1 plus 10% of the level, so a
                // level of 200 allows |ri| up to 21. The first curve over its threshold ends the
                // search with true.
                if (!double.IsNaN(responseLevel))
                {
                    var ri = curve.GetRIValue(0);
                    var threshold = NoiseLevel + responseLevel * Fraction;
                    if (Math.Abs(ri) > threshold)
                    {
                        return true;
                    }
                }

                i++;
            }

            return false;
        }

        private static bool CalculateSingleCycle(IQualityControlFit fit, double typicalSignal)
        {
            foreach (var curve in fit.Curves)
            {
                for (var i = 0; i < curve.SubInjectionCount; i++)
                {
                    var ri = curve.GetRIValue(i);
                    // The threshold grows with the sub-injection index: the factor 1 - 1/(2(1+i))
                    // is 0.5, 0.75 and about 0.83 for i = 0, 1 and 2. A typical signal of 100
                    // therefore allows 6, 8.5 and about 9.3.
                    var threshold = NoiseLevel + typicalSignal * Fraction * (1 - 1d / (2d * (1 + i)));
                    if (Math.Abs(ri) > threshold)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Class to calculate the typical signal of the results.
    /// </summary>
    internal static class TypicalSignalCalculator
    {
        /// <summary>
        /// Calculate the typical signal from the valid response levels.
        /// </summary>
        /// <param name="fit">The fit model.</param>
        /// <param name="responseLevels">The response levels.</param>
        /// <returns>The typical signal.</returns>
        public static double Calculate(IQualityControlFit fit, IEnumerable<double> responseLevels)
        {
            // NaN levels from empty multi-cycle windows are excluded. If none remain, the signal
            // defaults to 1, which keeps the later thresholds and limits finite.
            var notNanResponseLevels = responseLevels.Where(r => !double.IsNaN(r)).ToList();
            if (!notNanResponseLevels.Any())
            {
                return 1;
            }

            var calculator = new DoubleValuesCalculator(notNanResponseLevels);
            switch (fit.Approach)
            {
                case QualityControlApproach.MultiCycle:
                    // Multi-cycle adds the mean and median of the levels, so levels 100, 200 and
                    // 600 give 300 + 200 = 500. Single-cycle adds 1 to the mean, and each of its
                    // levels is already a mean plus median of its curve.
                    return calculator.Mean() + calculator.Median();
                case QualityControlApproach.SingleCycle:
                    return calculator.Mean() + 1;
                default:
                    // Unlike the other steps, which pass over an unknown approach, this step
                    // throws.
                    throw new InvalidOperationException("Invalid approach.");
            }
        }
    }

    /// <summary>
    /// Class to calculate the U-value review of the results.
    /// </summary>
    internal static class UValueCalculator
    {
        /// <summary>
        /// Calculate UValue and review status for a <paramref name="fit" />.
        /// </summary>
        /// <param name="fit">A quality control fit model.</param>
        /// <param name="typicalSignal">The typical signal for the fit.</param>
        /// <param name="results">Quality control results.</param>
        public static void Calculate(IQualityControlFit fit, double typicalSignal, QualityControlResults results)
        {
            // When the U-value could not be computed, no color is given and no advice is set.
            if (fit.UValueStatus != UValueCalculation.Models.UValueStatus.CalculationSuccessful)
            {
                results.UValueColor = QualityControlResultStatus.None;
                results.UValueMessage = QualityControlMessage.UValueFailed;
                results.UValueAdvice = QualityControlMessage.None;
            }
            else
            {
                // Colors use strict bounds: below 0.15 is green, 0.15 up to below 0.25 is yellow,
                // and 0.25 or more is red.
                if (fit.UValue < 0.15)
                {
                    results.UValueColor = QualityControlResultStatus.Green;
                    results.UValueMessage = QualityControlMessage.UValueUnique;
                }
                else if (fit.UValue < 0.25)
                {
                    results.UValueColor = QualityControlResultStatus.Yellow;
                    results.UValueMessage = QualityControlMessage.UValueDifficult;
                }
                else
                {
                    results.UValueColor = QualityControlResultStatus.Red;
                    results.UValueMessage = QualityControlMessage.UValueOutside;
                }

                // Advice is given only above 0.15, so a value of exactly 0.15 is yellow with no
                // advice.
                if (fit.UValue <= 0.15)
                {
                    results.UValueAdvice = QualityControlMessage.None;
                }
                else
                {
                    // Advice depends on which parameters the U-value points to. A direction not
                    // listed leaves UValueAdvice as it was.
                    switch (fit.UValueDirection)
                    {
                        case UValueCalculation.Models.UValueDirection.kd:
                            results.UValueAdvice = QualityControlMessage.UValueExtendDissociation;
                            break;
                        case UValueCalculation.Models.UValueDirection.kakd:
                            // For the ka and kd direction, the typical signal decides: 100 or less
                            // suggests a higher analyte concentration, and above 100 suggests less
                            // immobilized ligand.
                            results.UValueAdvice = typicalSignal <= 100
                                                       ? QualityControlMessage.UValueIncreaseAnalyteConcentration
                                                       : QualityControlMessage.UValueImmobilizeLessLigand;
                            break;
                        case UValueCalculation.Models.UValueDirection.kaRmax:
                        case UValueCalculation.Models.UValueDirection.Rmax:
                            results.UValueAdvice = QualityControlMessage.UValueIncreaseAnalyteConcentration;
                            break;
                    }
                }
            }
        }
    }
}
