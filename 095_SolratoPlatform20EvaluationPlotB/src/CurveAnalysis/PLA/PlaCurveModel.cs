/*
 * Represents one curve with its own straight-line fit and a line that uses a shared slope.
 * Included data points whose response lies inside the response limits become the X (through
 * XLogFromData) and Y arrays, and the linear regression is fitted to them. Limits come from the
 * constructor, SetLimits or UpdateLimits. Update refreshes normalization and the four-parameter
 * fit when needed, replaces NaN limits with defaults, then re-extracts data and refits.
 * Fit-derived properties read NaN unless the last regression succeeded, while the common-slope
 * helpers work directly on X and Y.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.BelbeZo.Statistics;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
    /// <summary>
    /// Immutable model for a single PLA curve which knows how to visualize it (render it and check if points exist).
    /// </summary>
    public class PlaCurveModel : CurveAnalysisCurveModelBase
    {
        /// <summary>
        /// Supplies the common slope; CommonSlope reads it without a null check, but the public
        /// EvaluateWithCommonSlope returns an empty list when it is null.
        /// </summary>
        private readonly ICommonSlopeCallback _callback;
        private readonly LinearRegressionExpressionModel _linearRegressionExpressionModel;
        /// <summary>
        /// Inclusive response bounds used by ExtractData; Update replaces them with DefaultLimits
        /// when either bound is NaN.
        /// </summary>
        private LimitRange _limits;

        /// <summary>
        /// Gates Slope, R2, Lrsd, InterceptSd and SlopeSd, which all return NaN unless the last
        /// regression ended with FitSuccessful.
        /// </summary>
        protected bool FitStatus => _linearRegressionExpressionModel.Message == ExpressionMessage.FitSuccessful;

        public override double Slope => FitStatus ? _linearRegressionExpressionModel.Slope : double.NaN;

        public override double R2 => FitStatus ? _linearRegressionExpressionModel.R2 : double.NaN;

        /// <summary>
        /// An empty X gives NaN instead of letting Average throw.
        /// </summary>
        internal override double XAverage => X.Any() ? X.Average() : double.NaN;

        internal override double YAverage => Y.Any() ? Y.Average() : double.NaN;

        internal override double Lrsd => FitStatus ? _linearRegressionExpressionModel.Lrsd : double.NaN;

        internal override double InterceptSd => FitStatus ? _linearRegressionExpressionModel.InterceptSd : double.NaN;

        internal override double SlopeSd => FitStatus ? _linearRegressionExpressionModel.SlopeSd : double.NaN;

        internal override double CommonSlope => _callback.CommonSlope;

        /// <summary>
        /// Sum of squared deviations from the mean, not divided by the count: X = {1, 2, 3} gives 1
        /// + 0 + 1 = 2. An empty X gives 0, and any exception gives NaN.
        /// </summary>
        internal override double XAlmostVariance
        {
            get
            {
                try
                {
                    var ret = 0d;
                    var avgX = XAverage;
                    for (int i = 0; i < X.Length; i++)
                    {
                        ret += (X[i] - avgX) * (X[i] - avgX);
                    }

                    return ret;
                }
                catch (Exception)
                {
                    return Double.NaN;
                }
            }
        }

        /// <summary>
        /// Mean squared residual about the line with the common slope and the intercept fitted for
        /// that slope, divided by n - 1. With a single point the residual is 0 and the result is
        /// 0/0 = NaN.
        /// </summary>
        internal double AverageSquareErrorCommonSlope()
        {
            if (!Y.Any()) { return double.NaN; }
            var slopeCommon = _callback.CommonSlope;
            var interceptCommon = Intercept(slopeCommon);
            var value = 0.0d;
            for (var i = 0; i < X.Length; i++)
            {
                value += Math.Pow(Y[i] - slopeCommon * X[i] - interceptCommon, 2);
            }

            return value / (X.Length - 1);
        }

        /// <summary>
        /// Sum of cross-products of X and Y deviations, not divided by the count.
        /// </summary>
        internal double CrossVariance
        {
            get
            {
                var avgX = XAverage;
                var avgY = YAverage;
                var value = 0.0;
                for (var i = 0; i < X.Length; i++)
                {
                    value += (X[i] - avgX) * (Y[i] - avgY);
                }

                return value;
            }
        }

        /// <summary>
        /// Re-extracts X and Y only; the regression keeps its previous result until Update refits.
        /// </summary>
        public void SetLimits(LimitRange limits)
        {
            _limits = limits;
            ExtractData();
        }

        /// <summary>
        /// Normalizes, then runs Update, which normalizes again only if the mode still differs or
        /// no four-parameter fit exists, and then refits.
        /// </summary>
        public void UpdateLimits(LimitRange limits, NormalizationType normalizeMode)
        {
            _limits = limits;
            PrepeareForUpdate(normalizeMode);
            Update(normalizeMode);
        }

        public override LimitRange DefaultLimits()
        {
            return CalculateLimitsFromPercent(20, 80);
        }

        /// <summary>
        /// Places the bounds between the asymptotes. With asymptotes 0 and 100 and factor f =
        /// XRangeIncreaseFactor, the bounds are 20·f·100 and 80·f·100. If the asymptotes cannot be
        /// found, the failed result is returned unchanged.
        /// </summary>
        private LimitRange CalculateLimitsFromPercent(double low, double high)
        {
            if (!CalculateMinMaxAsymptot(out var result))
            {
                return result;
            }

            var lowerAsymVal = result.Lower;
            var upperAsymVal = result.Upper;

            return new LimitRange(lowerAsymVal + low * XRangeIncreaseFactor * (upperAsymVal - lowerAsymVal),
                lowerAsymVal + high * XRangeIncreaseFactor * (upperAsymVal - lowerAsymVal));
        }

        /// <summary>
        /// Finds the log-X where the line reaches the lowest and highest included responses,
        /// converts both with 10^x and widens the range by XRangeIncreaseFactor. With no included
        /// points it returns two NaNs.
        /// </summary>
        public override List<double> XRange(bool useCommonSlope)
        {
            if (!Data.Any(d => d.IsIncluded))
            {
                return new List<double> { double.NaN, double.NaN };
            }

            // Starting at the double extremes leaves the estimated X effectively unclamped.
            var xMin = double.MinValue;
            var xMax = double.MaxValue;
            var yMin = Data.Where(d => d.IsIncluded).Select(d => d.ResponseOut).Min();
            var yMax = Data.Where(d => d.IsIncluded).Select(d => d.ResponseOut).Max();
            var x1 = useCommonSlope ? EstimateXForCommonSlope(yMin, xMin, xMax) : _linearRegressionExpressionModel.EstimateX(yMin, xMin, xMax);
            var x2 = useCommonSlope ? EstimateXForCommonSlope(yMax, xMin, xMax) : _linearRegressionExpressionModel.EstimateX(yMax, xMin, xMax);

            // Only the own-fit path can yield null. The common-slope path always produces a value,
            // converted to double?.
            if (x1 != null && x2 != null)
            {
                // For estimates 1 and 3 this gives 10 and 1000 before widening.
                xMin = Math.Pow(10.0, Math.Min((double)x1, (double)x2));
                xMax = Math.Pow(10.0, Math.Max((double)x1, (double)x2));
                xMin = xMin - Math.Abs(XRangeIncreaseFactor * xMin);
                // Widening can push the lower bound below zero, so it is clamped at 0.
                xMin = Math.Max(0.0, xMin);
                xMax = xMax + Math.Abs(XRangeIncreaseFactor * xMax);
                return new List<double> { xMin, xMax };
            }

            // Calculation of an X value for a given Y value was not successful because the regression line is parallel to the X axis.
            // In that case use min and max of X which are actually identical.
            xMin = Data.Where(d => d.IsIncluded).Select(d => d.DataPoint.X).Min();
            xMax = Data.Where(d => d.IsIncluded).Select(d => d.DataPoint.X).Max();
            return new List<double> { xMin, xMax };
        }

        /// <summary>
        /// Inverts y = slope·x + intercept and clamps x into [minX, maxX].
        /// </summary>
        private double EstimateXForCommonSlope(double y, double minX, double maxX)
        {
            var intercept = Intercept(CommonSlope);
            var x = (y - intercept) / CommonSlope;
            return Math.Min(maxX, Math.Max(minX, x));
        }

        /// <summary>
        /// Evaluates the common-slope line at the X of the data point owned by the given curve. If
        /// the evaluation is empty, FirstOrDefault yields 0 rather than null.
        /// </summary>
        public override double? EvaluateCommonSlopeFor(ICurveModel curve)
        {
            var dataElement = Data.FirstOrDefault(d => d.CurveModel.Equals(curve));
            if (dataElement == null)
            {
                return null;
            }

            return EvaluateWithCommonSlope(new List<double> { dataElement.DataPoint.X }).FirstOrDefault();
        }

        /// <summary>
        /// The four-parameter fit runs only when none has been performed yet.
        /// </summary>
        internal override void PrepeareForUpdate(NormalizationType normalizeMode)
        {
            UpdateNormalization(normalizeMode);

            if (FitExpressionMessage == ExpressionMessage.NoFitPerformed)
            {
                UpdateFourParameterModel();
            }
        }

        public override void Update(NormalizationType normalizeMode)
        {
            if (Normalization != normalizeMode || FitExpressionMessage == ExpressionMessage.NoFitPerformed)
            {
                PrepeareForUpdate(normalizeMode);
            }

            // NaN limits fall back to bounds derived from the asymptotes, which needs the
            // preparation step above to have run.
            if (double.IsNaN(_limits.Lower) || double.IsNaN(_limits.Upper))
            {
                _limits = DefaultLimits();
            }

            // Data must be re-extracted with the settled limits before fitting, or the fit would
            // use stale points.
            ExtractData();
            _linearRegressionExpressionModel.Fit(X, Y);
        }

        private void ExtractData()
        {
            // Both bounds are inclusive. A NaN bound makes every comparison false, so no points
            // are kept.
            var included = Data.Where(d => d.IsIncluded && d.ResponseOut >= _limits.Lower && d.ResponseOut <= _limits.Upper).ToList();
            X = XLogFromData(included);
            Y = included.Select(p => p.ResponseOut).ToArray();
        }

        public override IEnumerable<double> Evaluate(IEnumerable<double> x)
        {
            var xArray = x.ToList();

            // A failed fit or any NaN input gives an empty list, not a list of NaNs.
            if (!FitStatus || xArray.Any(double.IsNaN))
            {
                return new List<double>();
            }

            // Entries that LogX maps to NaN or infinity are skipped for the fit and left as NaN in
            // the result, so each output keeps the position of its input.
            var logX = LogX(xArray);
            var noneNanXIndexes = new List<int>();
            var noneNanX = new List<double>();

            for (var i = 0; i < logX.Length; ++i)
            {
                if (!double.IsNaN(logX[i]) && !double.IsInfinity(logX[i]))
                {
                    noneNanXIndexes.Add(i);
                    noneNanX.Add(logX[i]);
                }
            }

            var noneNanResults = _linearRegressionExpressionModel.Calculate(noneNanX.ToArray());

            var results = Enumerable.Repeat(double.NaN, logX.Length).ToArray();

            for (var i = 0; i < noneNanX.Count; ++i)
            {
                results[noneNanXIndexes[i]] = noneNanResults[i];
            }

            return results;
        }

        public override IEnumerable<double> EvaluateWithCommonSlope(IEnumerable<double> x)
        {
            if (_callback == null)
            {
                return new List<double>();
            }

            return EvaluateWithCommonSlope(x, CommonSlope);
        }

        /// <summary>
        /// Because the intercept is mean(Y) - slope·mean(X), this line passes through (XAverage,
        /// YAverage). Empty Y or a NaN or infinite slope gives an empty list.
        /// </summary>
        internal IEnumerable<double> EvaluateWithCommonSlope(IEnumerable<double> x, double slope)
        {
            if (!Y.Any() || double.IsInfinity(slope) || double.IsNaN(slope))
            {
                return new List<double>();
            }

            var xList = x.ToList();
            var intercept = Intercept(slope);
            var logX = LogX(xList);
            var result = new double[logX.Length];
            for (var i = 0; i < logX.Length; ++i)
            {
                result[i] = slope * logX[i] + intercept;
            }

            return result;
        }

        /// <summary>
        /// Mean of Y - slope·X: X = {1, 2}, Y = {3, 5} and slope 2 give differences {1, 1} and
        /// intercept 1.
        /// </summary>
        private double Intercept(double slope)
        {
            if (double.IsNaN(slope) || double.IsInfinity(slope) || !Y.Any())
            {
                return double.NaN;
            }

            var differences = new double[Y.Length];
            for (var i = 0; i < differences.Length; i++)
            {
                differences[i] = Y[i] - slope * X[i];
            }

            return differences.Average();
        }

        /// <summary>
        /// Regression errors take precedence over the four-parameter CalculationError. Otherwise
        /// the message is empty.
        /// </summary>
        public override string FitMessage
        {
            get
            {
                if (_linearRegressionExpressionModel.Message.Equals(ExpressionMessage.CalculationError))
                {
                    return Name + " calculation failed";
                }
                else if (_linearRegressionExpressionModel.Message.Equals(ExpressionMessage.TwoUniqueValuesRequired))
                {
                    return Name + " not enough data";
                }
                else if (FitExpressionMessage.Equals(ExpressionMessage.CalculationError) || FitExpressionMessage.Equals(ExpressionMessage.CalculationError))
                {
                    return Name + " asymptotes not found";
                }
                else
                {
                    return "";
                }
            }
        }

        public static PlaCurveEntity CreateDefaultEntity()
        {
            var entity = new PlaCurveEntity {FourParameterExpression = ExponentialFourParameterExpressionModel.CreateDefaultEntity(), LinearRegressionExpression = LinearRegressionExpressionModel.CreateDefaultEntity() };
            return entity;
        }

        /// <summary>
        /// Data is extracted with the given limits, but no regression fit runs here; Update
        /// performs it.
        /// </summary>
        public PlaCurveModel(PlaCurveEntity entity, List<CurveAnalysisData> data, ICommonSlopeCallback callback, LimitRange limits, string name,
            NormalizationType normalized)
            : base(entity, data, name, normalized)
        {
            _callback = callback;
            _limits = limits;
            ExtractData();
            _linearRegressionExpressionModel = new LinearRegressionExpressionModel(entity.LinearRegressionExpression);
        }
    }
}
