/*
 * Measures how far a curve's reference AffinityRange response lies from a center taken from a
 * calculator built for that curve. The center is the calculator's Median and the spread is its
 * StandardDeviation. The difference is divided by that spread, floored at 0.1. It returns null
 * when there is no calculator, no response or no finite center.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class RefDifference : IFeature
    {
#region constants

        public const string NameConst = "Reference difference";
#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

        #endregion

        /// <summary>
        /// Calculation
        /// </summary>
        [SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code", Justification = "False positive from the CA tool; SeriesDataModel is a struct but the extension method can return null.")]
        public static double? Calculate(
            SeriesDataModel seriesData,
            IKey curveKey)
        {
            // Create a reference calculator for this curveKey
            var calc = seriesData.CreateReferenceAffinityRangeResponseCalculator(curveKey);
            // A null calculator means no reference data for this key, so no feature value is
            // produced.
            if (calc == null)
                return null;

            // Get the absolute AffinityRange for this curve
            CurveDataModel curveData = seriesData.FindCurve(curveKey);
            // This reads ReferenceReportPoints, not the sample points used by the other features.
            var valueAbs = curveData.ReferenceReportPoints.AffinityRange.RelativeResponse;
            if (valueAbs == null)
                return null;

            double center = calc.Median();
            // A NaN or infinite center would make the difference meaningless, so it gives null
            // instead.
            if (double.IsNaN(center) || double.IsInfinity(center))
                return null;

            double stdDev = calc.StandardDeviation();
            // A non-finite deviation falls back to 0.1. Tiny deviations are raised to 0.1, so the
            // divisor is never zero.
            double spread = (!double.IsNaN(stdDev) && !double.IsInfinity(stdDev))
                ? Math.Max(0.1, stdDev)
                : 0.1;

            // A value of 5 with a center of 3 and a deviation of 0.05 gives 2 / 0.1 = 20; with a
            // deviation of 2, it gives 1.
            double refDifference = (valueAbs.Value - center) / spread;
            return refDifference;
        }
    }
}
