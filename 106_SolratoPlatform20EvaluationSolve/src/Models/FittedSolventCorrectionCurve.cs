/*
 * Fits a second-degree polynomial to the points that are not excluded and corrects values with it,
 * returning NaN where it cannot. The constructor sorts the points by X and fits them at once.
 * ExcludeOutliers flags points by index and then refits. RecalculateFitting drops the fit when
 * fewer than three points remain or they have fewer than three distinct X values. Without a fit,
 * Chi2 and Y0 are null, Correct gives NaN and FitFunction yields all-NaN arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.BelbeZo.Expressions;
using Solrato.Platform20.Common.CurveMath;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
    public class FittedSolventCorrectionCurve
    {
        [NotNull, ItemNotNull]
        public IList<SolventCorrectionDataPoint> Points { get; }

        [CanBeNull]
        private SecondDegreePolynomialFast _polynom;

        public double? Chi2 => GetChi2();

        public double? Y0 => _polynom?.GetParameter("c").Value;

        public const double UncorrectableValue = double.NaN;

        public FittedSolventCorrectionCurve([NotNull][ItemNotNull] IEnumerable<SolventCorrectionDataPoint> points)
        {
            // Sorting by X matters because PointRange takes the first and last included points as
            // the lowest and highest X.
            Points = points.OrderBy(p => p.Point.X).ToList().AsReadOnly();

            RecalculateFitting();
        }

        [NotNull]
        private static double[] NaNArray(int length)
        {
            var array = new double[length];
            for (var i = 0; i < length; i++)
            {
                array[i] = double.NaN;
            }

            return array;
        }

        /// <summary>
        /// Gives NaN for every value when there is no fit.
        /// </summary>
        [NotNull]
        public Func<double[], double[]> FitFunction()
        {
            var polynom = _polynom;
            // The current fit is copied to a local, so a later refit, which replaces _polynom with
            // a new object, does not change a delegate already handed out.
            return xs => polynom?.Calculate(xs) ?? NaNArray(xs.Length);
        }

        /// <summary>
        /// Null without a fit, and NaN when exactly three points are included. A fit needs at least
        /// three, so a chi2 is reported only from four points on, when there are more points than
        /// the three polynomial parameters.
        /// </summary>
        [CanBeNull]
        private double? GetChi2() => _polynom == null ? null : IncludedPoints().Count > 3 ? _polynom.Chi2 : double.NaN;

        internal double Correct(double value, int extrapolationRange)
        {
            // The value must lie in the widened X span of the included points. For example,
            // included X from 1 to 5 with a range of 2 allows values from -1 to 7, and anything
            // else gives NaN.
            return PointRange(extrapolationRange).Contains(value)
                ? _polynom?.Calculate(value) ?? double.NaN
                : double.NaN;
        }

        internal void ExcludeOutliers(IEnumerable<int> outlierIndexes)
        {
            foreach (var i in outlierIndexes)
            {
                // The indexes address the X-sorted Points list, not the order of the sequence
                // passed to the constructor.
                Points[i].Excluded = true;
            }

            RecalculateFitting();
        }

        public void RecalculateFitting()
        {
            var includedPoints = IncludedPoints();

            // Two points can, mathematically speaking, be fitted to a polynom perfectly.
            // OTOH: We need more points than fitting parameters to show a physically interesting solvent correction curve.

            if (includedPoints.Count < 3)
            {
                _polynom = null;
                return;
            }

            var xValues = includedPoints.Select(p => p.Point.X).ToArray();
            // Duplicate X values count once. For example, X values 1, 1 and 2 leave two distinct
            // values, so there is no fit.
            if (xValues.Distinct().Count() < 3)
            {
                _polynom = null;
                return;
            }

            var yValues = includedPoints.Select(p => p.Point.Y).ToArray();

            var polynom = new SecondDegreePolynomialFast();
            polynom.Fit(xValues, yValues);
            _polynom = polynom;
        }

        [NotNull]
        public DoubleRange PointRange(int extrapolationRange)
        {
            var includedPoints = IncludedPoints();
            // With every point excluded, the range collapses to 0..0.
            return includedPoints.Any()
                ? new DoubleRange(
                    includedPoints.First().Point.X - extrapolationRange,
                    includedPoints.Last().Point.X + extrapolationRange)
                : new DoubleRange(0, 0);
        }

        [NotNull, ItemNotNull]
        private List<SolventCorrectionDataPoint> IncludedPoints()
        {
            return Points.Where(p => !p.Excluded).ToList();
        }
    }
}
