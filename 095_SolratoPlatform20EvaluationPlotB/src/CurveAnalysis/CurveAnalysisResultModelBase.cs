/*
 * Abstract result for one control/sample comparison inside a curve group. Subclasses assign
 * ControlCurve and SampleCurve and fill the virtual statistics properties (relative potency,
 * confidence bounds, slopes, R²). Update and refresh calls are passed on to both curves. Point
 * lookups try the control curve before the sample curve. LogRelativePotency turns the stored
 * potency into a log10 value according to RelativePotencyType.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public abstract class CurveAnalysisResultModelBase: ICurveAnalysisPointSource
    {
        /// <summary>
        /// Implemented by subclasses; the base constructor does not call it.
        /// </summary>
        protected abstract void CreateResultsModel();

        protected CurveAnalysisResultModelBase(RelativePotencyType relativePotencyType,
                                               [NotNull] ICurveGroupModel model,
                                               [NotNull] string name,
                                               [NotNull] string controlSolution,
                                               [NotNull] string sampleSolution)
        {
            GroupName = name;
            CurveGroupModel = model;
            RelativePotencyType = relativePotencyType;
            ControlSolution = controlSolution;
            SampleSolution = sampleSolution;
        }

        /// <summary>
        /// Assigned by subclasses; FitMessage, the update methods and the lookups dereference both
        /// curves without a null check, so both must be set before those are used.
        /// </summary>
        public CurveAnalysisCurveModelBase ControlCurve { get; protected set; }
        public CurveAnalysisCurveModelBase SampleCurve { get; protected set; }
        protected ICurveGroupModel CurveGroupModel { get; }
        protected RelativePotencyType RelativePotencyType { get; set; }

        public bool ConnectedTo(ICurveGroupModel curveGroupModel)
        {
            return CurveGroupModel.Equals(curveGroupModel);
        }

        /// <summary>
        /// Prepares the sample curve before the control curve; UpdateAfterNewData below uses the
        /// reverse order.
        /// </summary>
        internal void PrepeareForUpdate(NormalizationType normalize)
        {
            SampleCurve.PrepeareForUpdate(normalize);
            ControlCurve.PrepeareForUpdate(normalize);
        }

        internal void UpdateAfterNewData()
        {
            ControlCurve.UpdateAfterNewData();
            SampleCurve.UpdateAfterNewData();
        }

        public bool IsSelected
        {
            get => CurveGroupModel.IsSelected;
            set => CurveGroupModel.IsSelected = value;
        }

        public virtual double RelativePotency { get; set; }
        public virtual double LowerConfidenceInterval { get; set; }
        public virtual double UpperConfidenceInterval { get; set; }
        public string GroupName { get; protected set; }

        /// <summary>
        /// With FactorPercent, RelativePotency holds a percentage, for example 200 for a factor of
        /// 2.
        /// </summary>
        protected bool ShowPercentage => RelativePotencyType == RelativePotencyType.FactorPercent;

        protected bool IsLogarithmic => RelativePotencyType == RelativePotencyType.Logarithmic;

        public virtual void Update(NormalizationType normalize, RelativePotencyType relativePotencyType)
        {
        }

        /// <summary>
        /// A "; " separator is added only when both messages are non-empty; "A" and "" give "A",
        /// while "A" and "B" give "A; B".
        /// </summary>
        public string FitMessage
        {
            get
            {
                if (ControlCurve.FitMessage.Any() && SampleCurve.FitMessage.Any())
                {
                    return ControlCurve.FitMessage + "; " + SampleCurve.FitMessage;
                }

                return ControlCurve.FitMessage + SampleCurve.FitMessage;
            }
        }

        /// <summary>
        /// When the type is not Logarithmic, the factor (already divided by 100 for FactorPercent)
        /// is passed through Math.Log10; for example, FactorPercent 200 gives 2 and then about
        /// 0.301. When the type is Logarithmic, the value is returned unchanged. A factor of 0
        /// gives negative infinity and a negative factor gives NaN.
        /// </summary>
        internal double LogRelativePotency
        {
            get
            {
                var potencyRelative = RelativePotencyWithoutPercantage;

                return IsLogarithmic == false ? Math.Log10(potencyRelative) : potencyRelative;
            }
        }

        private double RelativePotencyWithoutPercantage => ShowPercentage == false
                                                               ? RelativePotency
                                                               : RelativePotency / 100;

        /// <summary>
        /// True only when both bounds are numbers, not NaN.
        /// </summary>
        public bool AnyConfidenceInterval =>
            double.IsNaN(LowerConfidenceInterval) == false && double.IsNaN(UpperConfidenceInterval) == false;

        public bool IsBothCurvesValid => SampleCurve.IsValid && ControlCurve.IsValid;
        public string ControlSolution { get; }
        public string SampleSolution { get; }

        /// <summary>
        /// The sample curve is asked only when the control curve returns null; a NaN from the
        /// control curve is returned as it is.
        /// </summary>
        public double? ValueFor(ICurveModel curve)
        {
            var value = ControlCurve.ValueFor(curve);
            if (value != null)
            {
                return value;
            }

            return SampleCurve.ValueFor(curve);
        }

        public double? EvaluateFor(ICurveModel curve)
        {
            var value = ControlCurve.EvaluateFor(curve);
            if (value != null)
            {
                return value;
            }

            return SampleCurve.EvaluateFor(curve);
        }

        public virtual double CommonSlope { get; set; }
        public virtual double CommonR2 { get; set; }
        public virtual double ControlSlope { get; set; }
        public virtual double ControlR2 { get; set; }
        public virtual double SampleR2 { get; set; }
        public virtual double SampleSlope { get; set; }
        public virtual double SlopeRatio { get; set; }

        /// <summary>
        /// No-op in the base; subclasses override these hooks as needed.
        /// </summary>
        public virtual void UpdateLimits(LimitRange limits, NormalizationType normalizeMode)
        {
        }

        public virtual void SetLimits(LimitRange limits)
        {
        }

        /// <summary>
        /// The base has no common slope model and returns null.
        /// </summary>
        public virtual double? EvaluateCommonSlopeFor(ICurveModel curve)
        {
            return null;
        }

        public virtual string ControlName { get; set; }
        public virtual string NonControlName { get; set; }
    }
}
