namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    using EvaluationManagement.Expressions;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Restricted curve Model for EC-50 use.
    /// </summary>
    internal class Ec50RestrictedCurveModel : IEc50Evaluation
    {
        /// <summary>
        /// A single model holds both curves, with curve index 0 for control and 1 for sample, so
        /// that A1 of the two can share a covariance.
        /// </summary>
        private ExponentialFourParameterExpressionModel exponentialRestrictedModel;

        /// <summary>
        /// Number of data points for chi2
        /// </summary>
        private int noOfDataPoints;

        /// <summary>
        /// Initializes a new instance of the <see cref="Ec50RestrictedCurveModel"/> class.
        /// </summary>
        internal Ec50RestrictedCurveModel()
        {
            // The model is built at once so that getters called before any fit read a real message
            // instead of dereferencing null.
            this.CreateRestrictedModel();
        }

        /// <summary>
        /// Evaluates the specified curve.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <param name="x">The x.</param>
        /// <returns>List of double</returns>
        public IEnumerable<double> Evaluate(int curve, IEnumerable<double> x)
        {
            // Input x is taken on the linear scale and turned to log10, matching the scale the fit
            // was made on; zero gives negative infinity and negative x gives NaN.
            return CurveAnalysisCurveModelBase.CalculateY(x.Select(Math.Log10).ToArray(), this.exponentialRestrictedModel, curve);
        }

        /// <summary>
        /// Returns parameter A1
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter A1 as a double</returns>
        public double A1(int curve)
        {
            if (!this.FitStatus)
            {
                return double.NaN;
            }

            // A1 is fitted on the log10 scale, so it is raised back to linear concentration here;
            // a fitted value of 2 returns 100.
            return Math.Pow(10, this.exponentialRestrictedModel.GetParameter(curve, "A1").Value);
        }

        /// <summary>
        /// Returns parameter RHi
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter RHi as a double</returns>
        public double Rhi(int curve)
        {
            if (!this.FitStatus)
            {
                return double.NaN;
            }

            return this.exponentialRestrictedModel.GetParameter(curve, "Rhi").Value;
        }

        /// <summary>
        /// Returns parameter RLo
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter RLo as a double</returns>
        public double Rlo(int curve)
        {
            if (!this.FitStatus)
            {
                return double.NaN;
            }

            return this.exponentialRestrictedModel.GetParameter(curve, "Rlo").Value;
        }

        /// <summary>
        /// Returns parameter A2
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter A2 as a double</returns>
        public double A2(int curve)
        {
            if (!this.FitStatus)
            {
                return double.NaN;
            }

            return this.exponentialRestrictedModel.GetParameter(curve, "A2").Value;
        }

        /// <summary>
        /// Returns parameter ChiSqr with handling of the restricted data point count
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter Chi2 as a double</returns>
        public double Chi2(int curve)
        {
            // The curve index is ignored because chi-square belongs to the joint fit of both
            // curves.
            return this.Chi2WithZeroHandling();
        }

        /// <summary>
        /// Returns parameter A1 standard error
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter A1 standard error as a double</returns>
        public double InfectionPointStandardError(int curve)
        {
            if (!this.FitStatus)
            {
                return double.NaN;
            }

            // This error stays on the log10 scale of the fitted A1, unlike the value that A1
            // returns.
            return this.exponentialRestrictedModel.GetParameter(curve, "A1").StandardError;
        }

        /// <summary>
        /// Returns cross variance of Ec50 parameters
        /// </summary>
        /// <value>The cross variance of A1 for the two curves.</value>
        public double InfectionPointCrossVariance
        {
            get
            {
                if (!this.FitStatus)
                {
                    // NaN from a failed fit carries through into the confidence interval that
                    // reads this value.
                    return double.NaN;
                }

                // Control id is 0, sample id is 1
                return this.exponentialRestrictedModel.GetParameter(0, "A1").GetCovariance(1, "A1");
            }
        }

        /// <summary>
        /// Returns curve fitting based on a fixed slope or regular fit
        /// </summary>
        /// <value>Expression message containing information of successful/ successful with warning /  failed</value>
        public ExpressionMessage FitExpressionMessage
        {
            get { return this.exponentialRestrictedModel.Message; }
        }

        /// <summary>
        /// Gets a value indicating whether [fit status].
        /// </summary>
        /// <value><c>true</c> if [fit status]; otherwise, <c>false</c>.</value>
        protected bool FitStatus
        {
            // Only a plain Success counts as fitted; any other message, including a success with
            // warning, makes every getter return NaN.
            get { return this.FitExpressionMessage == ExpressionMessage.FitSuccessful; }
        }

        /// <summary>
        /// Creates restricted model with default entity
        /// </summary>
        private void CreateRestrictedModel()
        {
            var entity = ExponentialFourParameterExpressionModel.CreateDefaultEntity();
            this.exponentialRestrictedModel = new ExponentialFourParameterExpressionModel(entity);
        }

        /// <summary>
        /// Returns Chi2 with zero handling, which is number of data points invariant
        /// </summary>
        /// <returns>Chi2 of the fit, or NaN when the fit failed or was based on five data points</returns>
        private double Chi2WithZeroHandling()
        {
            if (!this.FitStatus)
            {
                return double.NaN;
            }

            // A total of five points across both curves is treated as having too few degrees of
            // freedom for a usable chi-square, so NaN is returned instead.
            if (this.noOfDataPoints == 5)
            {
                return double.NaN;
            }

            return this.exponentialRestrictedModel.Chi2;
        }

        /// <summary>
        /// Dummy function for prepare for evaluation / update functions.
        /// </summary>
        public void UpdateModel()
        {
        }

        /// <summary>
        /// Curve fitting of the control and sample curves with the exponential four parameter restricted model.
        /// The x values are fitted on a log10 scale.
        /// </summary>
        /// <param name="controlX">The control double.</param>
        /// <param name="controlY">The control double.</param>
        /// <param name="sampleX">The sample double.</param>
        /// <param name="sampleY">The sampleY double.</param>
        public void RestrictedFit(double[] controlX, double[] controlY, double[] sampleX, double[] sampleY)
        {
            // A fresh model is built on each fit so that a run that returns early leaves no
            // parameters from an earlier fit behind.
            this.CreateRestrictedModel();
            var xControl = controlX.Select(Math.Log10).ToArray();
            var xSample = sampleX.Select(Math.Log10).ToArray();
            // With either curve empty no fit runs; the new model keeps its default message and the
            // getters return NaN.
            if (!xSample.Any() || !xControl.Any())
            {
                return;
            }

            var curveData = new[]
            {
                new CustomExpressionCurveData(xControl, controlY),
                new CustomExpressionCurveData(xSample, sampleY),
            };
            // The count is stored only when a fit is attempted; after an early return it keeps the
            // value from the previous fit.
            this.noOfDataPoints = xControl.Length + xSample.Length;
            this.exponentialRestrictedModel.Fit(curveData);
        }

        /// <summary>
        /// Returns model name
        /// </summary>
        /// <value>4 param restricted as a string</value>
        public string ModelUsed
        {
            get
            {
                if (!this.FitStatus)
                {
                    // An empty name marks a failed fit, so no model name is shown for it.
                    return "";
                }

                return "4 param restricted";
            }
        }
    }
}
