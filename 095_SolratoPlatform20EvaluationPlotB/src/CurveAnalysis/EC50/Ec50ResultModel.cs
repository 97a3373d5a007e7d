namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    using DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EvaluationManagement.CurveGrouping.Models;

    /// <summary>
    /// Model for single curves in an evaluation for EC50 proposed method.
    /// </summary>
    public class Ec50ResultModel : CurveAnalysisResultModelBase
    {
        /// <summary>
        /// The restricted model
        /// </summary>
        private readonly Ec50RestrictedCurveModel restrictedCurveModel;

        /// <summary>
        /// The confidence interval evaluator.
        /// </summary>
        private readonly Ec50ConfidenceInterval confidenceIntervalCalculator;

        /// <summary>
        /// Calculate restricted model or some other version of EC 50 in evaluation.
        /// </summary>
        private NormalizationType normalization;

        /// <summary>
        /// Initializes a new instance of the <see cref="Ec50ResultModel" /> class.
        /// </summary>
        /// <param name="controls">The controls.</param>
        /// <param name="samples">The samples.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="groupName">The group name.</param>
        /// <param name="relativePotencyType">Type of the relative potency.</param>
        /// <param name="controlSolution">The control solution.</param>
        /// <param name="sampleSolution">The sample solution.</param>
        /// <param name="curveGroupModel">The curve group model.</param>
        /// <param name="normalized">Normalization type used for model</param>
        public Ec50ResultModel(
            IEnumerable<CurveAnalysisData> controls,
            IEnumerable<CurveAnalysisData> samples,
            Ec50ResultModelEntity entity,
            string groupName,
            RelativePotencyType relativePotencyType,
            string controlSolution,
            string sampleSolution,
            ICurveGroupModel curveGroupModel,
            NormalizationType normalized)
            : base(relativePotencyType, curveGroupModel, groupName, controlSolution, sampleSolution)
        {
            // One restricted model is shared by both curve models, which read it by index 0 for
            // control and 1 for sample.
            this.restrictedCurveModel = new Ec50RestrictedCurveModel();

            this.normalization = normalized;
            this.Entity = entity;
            // The entity must be assigned first because both curves are built from its Control,
            // Sample and name fields.
            this.ControlCurve = new Ec50CurveModel(Entity.Control, controls.ToList(), this.Entity.ControlName, relativePotencyType == RelativePotencyType.Logarithmic, controlSolution, groupName, 0, this.restrictedCurveModel, normalized);
            this.SampleCurve = new Ec50CurveModel(Entity.Sample, samples.ToList(), this.Entity.NonControlName, relativePotencyType == RelativePotencyType.Logarithmic, sampleSolution, groupName, 1, this.restrictedCurveModel, normalized);

            // The calculator is handed this instance and is created last, after both curves exist.
            this.confidenceIntervalCalculator = new Ec50ConfidenceInterval(this);
        }

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <value>The entity.</value>
        public Ec50ResultModelEntity Entity { get; }

        /// <summary>
        /// Gets the name of the control.
        /// </summary>
        /// <value>The name of the control.</value>
        public override string ControlName
        {
            get { return this.Entity.ControlName; }
        }

        /// <summary>
        /// Gets the name of the non control.
        /// </summary>
        /// <value>The name of the non control.</value>
        public override string NonControlName
        {
            get { return this.Entity.NonControlName; }
        }

        /// <summary>
        /// Gets the control curve.
        /// </summary>
        /// <value>The control curve.</value>
        public Ec50CurveModel Ec50ControlCurve
        {
            get { return (Ec50CurveModel)this.ControlCurve; }
        }

        /// <summary>
        /// Gets the curve.
        /// </summary>
        /// <value>The curve.</value>
        public Ec50CurveModel Ec50SampleCurve
        {
            get { return (Ec50CurveModel)this.SampleCurve; }
        }

        /// <summary>
        /// Gets or sets the relative potency.
        /// </summary>
        /// <value>The relative potency.</value>
        public override double RelativePotency
        {
            get { return this.Entity.RelativePotency; }
            set { this.Entity.RelativePotency = value; }
        }

        /// <summary>
        /// Gets or sets the lower confidence interval.
        /// </summary>
        /// <value>The lower confidence interval.</value>
        public override double LowerConfidenceInterval
        {
            get { return this.Entity.LowRelativePotencyConfidenceInterval; }
            set { this.Entity.LowRelativePotencyConfidenceInterval = value; }
        }

        /// <summary>
        /// Gets or sets the upper confidence interval.
        /// </summary>
        /// <value>The upper confidence interval.</value>
        public override double UpperConfidenceInterval
        {
            get { return this.Entity.HighRelativePotencyConfidenceInterval; }
            set { this.Entity.HighRelativePotencyConfidenceInterval = value; }
        }

        /// <summary>
        /// Updates the specified normalize.
        /// </summary>
        /// <param name="normalize">The normalize.</param>
        /// <param name="relativePotencyType">Type of the relative potency.</param>
        public override void Update(NormalizationType normalize, RelativePotencyType relativePotencyType)
        {
            this.RelativePotencyType = relativePotencyType;
            this.normalization = normalize;

            // The curves are refitted with the new settings before the results are rebuilt from
            // them.
            this.Update(relativePotencyType == RelativePotencyType.Logarithmic);
        }

        /// <summary>
        /// Creates the result.
        /// </summary>
        /// <remarks>In the new version, LRPCI and HRPCI should be based on restricted result.</remarks>
        protected override void CreateResultsModel()
        {
            // Relative potency on the log scale is the difference of the inflection points,
            // control minus sample.
            this.RelativePotency = this.Ec50ControlCurve.InflectionPoint - this.Ec50SampleCurve.InflectionPoint;
            if (this.RelativePotencyType != RelativePotencyType.Logarithmic)
            {
                // On the linear scale it is the ratio control over sample, so inflection points 4
                // and 2 give 2. A sample point at or below double.Epsilon gives NaN instead of
                // dividing by zero.
                this.RelativePotency = this.Ec50SampleCurve.InflectionPoint > double.Epsilon ? this.Ec50ControlCurve.InflectionPoint / this.Ec50SampleCurve.InflectionPoint : double.NaN;
            }

            if (this.RelativePotencyType == RelativePotencyType.FactorPercent)
            {
                // A ratio of 2 is stored as 200 for percent output.
                this.RelativePotency *= 100;
            }

            // The calculator's limits are treated as log10 values, so 10 raised to them gives the
            // linear bounds; a limit of 0.3 becomes about 2.
            this.LowerConfidenceInterval = IsLogarithmic ? this.confidenceIntervalCalculator.LowerConfidenceLevel : Math.Pow(10d, this.confidenceIntervalCalculator.LowerConfidenceLevel);
            this.UpperConfidenceInterval = IsLogarithmic ? this.confidenceIntervalCalculator.UpperConfidenceLevel : Math.Pow(10d, this.confidenceIntervalCalculator.UpperConfidenceLevel);

            if (this.ShowPercentage)
            {
                this.LowerConfidenceInterval = 100d * this.LowerConfidenceInterval;
                this.UpperConfidenceInterval = 100d * this.UpperConfidenceInterval;
            }
        }

        /// <summary>
        /// Creates default entity
        /// </summary>
        /// <returns>Entity with default data in evaluation for EC 50 proposed method</returns>
        public static Ec50ResultModelEntity CreateDefaultEntity()
        {
            return new Ec50ResultModelEntity
            {
                Control = Ec50CurveModel.CreateDefaultEntity(),
                Sample = Ec50CurveModel.CreateDefaultEntity()
            };
        }

        /// <summary>
        /// Updates the specified logarithmic.
        /// </summary>
        /// <param name="logarithmic">if set to <c>true</c> [logarithmic].</param>
        private void Update(bool logarithmic)
        {
            // Both curves must be updated before the restricted fit, which reads their X and Y.
            this.Ec50ControlCurve.Update(this.normalization, logarithmic);
            this.Ec50SampleCurve.Update(this.normalization, logarithmic);
            if (this.normalization == NormalizationType.Restricted)
            {
                // The joint fit runs only for restricted normalization. Under any other type the
                // shared model keeps its last state.
                this.RestrictedFit();
            }

            this.CreateResultsModel();
        }

        /// <summary>
        /// The restricted fit of control and test curve
        /// </summary>
        private void RestrictedFit()
        {
            // Linear X is passed on, and the restricted model turns it to log10 itself.
            this.restrictedCurveModel.RestrictedFit(this.ControlCurve.X, this.ControlCurve.Y, this.SampleCurve.X, this.SampleCurve.Y);
        }
    }
}
