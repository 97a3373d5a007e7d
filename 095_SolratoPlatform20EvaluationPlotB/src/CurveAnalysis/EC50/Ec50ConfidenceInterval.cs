/*
 * Computes a 95% confidence interval around the log relative potency of one sample/control pair of
 * fitted curves. It pools the mean square error of both curves and takes a Student t factor for
 * the combined point count. It combines the standard errors of the two curves' inflection points
 * into a spread for the potency. All values are computed on each read from the result model passed
 * in, so they follow any later refit of either curve.
 */
using System;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    public class Ec50ConfidenceInterval
    {
        public Ec50CurveModel ControlCurve { get; }
        public Ec50CurveModel SampleCurve { get; }
        public Ec50ResultModel ResultModel { get; }

        internal Ec50ConfidenceInterval(Ec50ResultModel model)
        {
            ControlCurve = model?.Ec50ControlCurve;
            SampleCurve = model?.Ec50SampleCurve;
            ResultModel = model;
        }

        private int ControlNoOfValues => ControlCurve.NoOfIncludedDataPoints;
        private int SamplesNoOfValues => SampleCurve.NoOfIncludedDataPoints;

        /// <summary>
        /// Eight parameters are subtracted, and the result is clamped to at least 1 so the t lookup
        /// always gets a positive value. For example, 6 + 6 - 8 gives 4, while 3 + 4 - 8 gives -1,
        /// which becomes 1.
        /// </summary>
        private int DegreesOfFreedom => Math.Max(1, ControlNoOfValues + SamplesNoOfValues - NoOfParameters);

        private const string ConfidenceLevel = "0.95";
        private static int NoOfParameters => 8;

        /// <summary>
        /// The pooled variance is the plain average of the two curves' mean square errors, with no
        /// weighting by point count.
        /// </summary>
        internal double EstimatedSigma2 => (SampleCurve.CalcMeanSquareError() + ControlCurve.CalcMeanSquareError()) / 2;
        internal double S => Math.Sqrt(EstimatedSigma2);

        private double T => TDistribution.CalculateDistributionFactor(DegreesOfFreedom, ConfidenceLevel);
        private double M => ResultModel.LogRelativePotency;




        /// <summary>
        /// If the sum under the root is negative, Math.Sqrt returns NaN, and both bounds then
        /// become NaN as well.
        /// </summary>
        private double MSd => Math.Sqrt(
                    Math.Pow(SampleCurve.InfectionPointStandardError, 2) / SampleCurve.Chi2 +
                    Math.Pow(ControlCurve.InfectionPointStandardError, 2) / ControlCurve.Chi2 -
                    2 * ControlCurve.InfectionPointCrossVariance);


        private double LowerConfidenceInterval => M - T * S * MSd;
        private double UpperConfidenceInterval => M + T * S * MSd;



        /// <summary>
        /// A bound is kept only if it lies strictly on its own side of M. If the half-width is zero
        /// or NaN, the bound is reported as NaN. For example, M=0.2, T=2, S=0.1 and MSd=0.5 give
        /// 0.1 and 0.3.
        /// </summary>
        internal double LowerConfidenceLevel => LowerConfidenceInterval < M ? LowerConfidenceInterval : Double.NaN;
        internal double UpperConfidenceLevel => UpperConfidenceInterval > M ? UpperConfidenceInterval : Double.NaN;
    }
}
