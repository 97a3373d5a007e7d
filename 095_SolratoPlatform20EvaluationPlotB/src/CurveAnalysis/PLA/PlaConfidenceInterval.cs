using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
    public class PlaConfidenceInterval
    {
        // use PLA default confidence level
        private const string ConfidenceLevel = "0.95";
        private double _varAlfaControl;
        private double _varAlfaSample;
        private double _varBeta;
        private double _crossAlfa;
        private double _crossAlfaControlBeta;
        private double _crossAlfaSampleBeta;

        /// <summary>
        /// PLA control curve.
        /// <para>Intercept from this curve is always alfa0.</para>
        /// </summary>
        public PlaCurveModel ControlCurve { get; }

        /// <summary>
        /// PLA sample curve.
        /// <para>Intercept from this curve is always alfa1.</para>
        /// </summary>
        public PlaCurveModel SampleCurve { get; }

        public PlaResultModel ResultModel { get; }

        internal PlaConfidenceInterval(PlaResultModel model)
        {
            ControlCurve = model?.PlaControlCurve;
            SampleCurve = model?.PlaSampleCurve;
            ResultModel = model;
        }

        private int ControlNoOfValues => ControlCurve.NoOfIncludedDataPoints;

        private int SamplesNoOfValues => SampleCurve.NoOfIncludedDataPoints;

        /// <summary>
        /// Floored at 1 so the t-distribution lookup never gets zero or negative degrees of
        /// freedom, e.g. 2 + 1 included points minus 3 parameters still gives 1.
        /// </summary>
        private int DegreesOfFreedom => Math.Max(1, ControlNoOfValues + SamplesNoOfValues - NoOfParameters);

        /// <summary>
        /// Absolute value, so a falling common slope yields the same interval width as a rising
        /// one.
        /// </summary>
        private double CommonSlope => Math.Abs(ControlCurve.CommonSlope);

        /// <summary>
        /// Plain mean of the two per-curve residual variances, unweighted by how many points each
        /// curve has.
        /// </summary>
        internal double EstimatedSigma2 => (SampleCurve.AverageSquareErrorCommonSlope() + ControlCurve.AverageSquareErrorCommonSlope()) / 2d;

        private const int NoOfParameters = 3;
        internal double M => ResultModel.LogRelativePotencyWithoutXAverage;
        private double XAverageDifference => ControlCurve.XAverage - SampleCurve.XAverage;

        private double V11 => _varAlfaControl + _varAlfaSample - 2 * _crossAlfa;
        private double V12 => _crossAlfaControlBeta - _crossAlfaSampleBeta;
        private double V22 => _varBeta;
        /// <summary>
        /// G2 is the squared t-factor times the slope variance over the squared slope; as it nears
        /// 1 the 1 / (1 - G2) terms in both bounds grow without limit.
        /// </summary>
        private double G2 => Math.Pow(TDistribution.CalculateDistributionFactor(DegreesOfFreedom, ConfidenceLevel), 2) * EstimatedSigma2 * V22 /
                             Math.Pow(CommonSlope, 2);


        /// <summary>
        /// Half-width of the interval before the 1 / (1 - G2) scaling; a negative inner term makes
        /// Math.Sqrt return NaN, which then reaches both bounds.
        /// </summary>
        private double CommonFactor2()
        {
            var inner = EstimatedSigma2 * (V11 - 2 * M * V12 + M * M * V22 -
                            G2 * (V11 - V12 * V12 / V22));
            return TDistribution.CalculateDistributionFactor(DegreesOfFreedom, ConfidenceLevel) * Math.Sqrt(inner) / CommonSlope;
        }

        /// <summary>
        /// Calculates the low confidence bound.
        /// </summary>
        /// <value>
        /// The low confidence interval.
        /// </value>
        public double LowerConfidenceInterval => XAverageDifference + 1 / (1 - G2) * (M - G2 * V12 / V22 - CommonFactor2());

        /// <summary>
        /// Calculates the high confidence bound
        /// </summary>
        /// <value>
        /// The high confidence interval.
        /// </value>
        public double UpperConfidenceInterval => XAverageDifference + 1 / (1 - G2) * (M - G2 * V12 / V22 + CommonFactor2());

        /// <summary>
        /// <para>Variance-covariance matrix:</para>
        /// 
        /// <para>    Va1  Va12 Va0                        </para>
        /// <para> Va1  Va1 Va12 Va0                       </para>
        /// <para>Va12 Va12  Vb  Vb</para>
        /// <para> Va0 Va0    Vb  Vb</para>
        /// 
        /// <para>Where a-cross-values is the intercepts covariances </para>
        /// <para>      b-cross-values is the covariance between intercepts and slope</para>
        ///       
        /// </summary>
        internal void Update()
        {
            // All six covariance fields are reset to NaN first, so a failed check or fit leaves
            // NaN bounds instead of values from an earlier Update.
            var fit = new CustomLinearRegressionExpressionModel(CustomLinearRegressionExpressionModel.CreateDefaultEntity());
            _varAlfaControl = Double.NaN;
            _varAlfaSample = Double.NaN;
            _varBeta = Double.NaN;
            _crossAlfa = Double.NaN;
            _crossAlfaControlBeta = Double.NaN;
            _crossAlfaSampleBeta = Double.NaN;
            // Each curve needs at least two distinct X values, or the joint fit cannot resolve a
            // slope.
            if (!CheckUniquiness(SampleCurve.X, 2) || !CheckUniquiness(ControlCurve.X, 2)) { return; }
            // Shifts sample X by the difference of the X averages so both curves share the
            // control's X average before the joint fit.
            var adjustedSampleX = SampleCurve.X.Select(x => x + XAverageDifference).ToArray();
            var data = new[]
            {
                new CustomExpressionCurveData(ControlCurve.X, ControlCurve.Y), 
                new CustomExpressionCurveData(adjustedSampleX, SampleCurve.Y), 
            };
            fit.Fit(data);
            if (fit.Message != ExpressionMessage.FitSuccessful) { return; }

            // Index 0 is the control curve and index 1 the sample curve, matching the order of the
            // data array.
            _varAlfaControl = fit.GetParameter(0, "Intercept").GetCovariance(0, "Intercept");
            _varAlfaSample = fit.GetParameter(1, "Intercept").GetCovariance(1, "Intercept");
            _varBeta = fit.GetParameter(0, "Slope").GetCovariance(0, "Slope");
            _crossAlfa = fit.GetParameter(0, "Intercept").GetCovariance(1, "Intercept");
            _crossAlfaControlBeta = fit.GetParameter(0, "Intercept").GetCovariance(1, "Slope");
            _crossAlfaSampleBeta = fit.GetParameter(1, "Intercept").GetCovariance(0, "Slope");
        }

        /// <summary>
        /// Counts non-spaced different values in curve and comperes it with <paramref name="parameterCount"/>.
        /// </summary>
        private static bool CheckUniquiness(double[] arr, int parameterCount)
        {
            // Starts at 1 because the first sorted value is always one distinct value; an empty
            // array still returns false, as the loop does not run.
            var count = 1;
            var sortedArr = arr.OrderBy(x => x).ToArray();

            for (int i = 0; i < sortedArr.Length - 1; i++)
            {
                // Neighbours only count as distinct when the gap exceeds double.Epsilon, the
                // smallest positive double, so only exact duplicates are merged.
                if (sortedArr[i + 1] - sortedArr[i] > double.Epsilon)
                    count++;
                if (count >= parameterCount)
                    return true;
            }

            return false;
        }
    }
}
