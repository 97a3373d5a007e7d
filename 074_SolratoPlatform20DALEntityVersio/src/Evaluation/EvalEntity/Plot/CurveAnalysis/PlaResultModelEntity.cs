/*
 * Holds the result of comparing a control curve with a sample curve. It keeps both curves and
 * their names, the relative potency with its low and high confidence bounds, the common and
 * per-curve slopes and R2 values, and the slope ratio.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class PlaResultModelEntity
    {
        public PlaCurveEntity Control { get; set; }
        public PlaCurveEntity Sample { get; set; }

        public string ControlName { get; set; }

        public string NonControlName { get; set; }

        public double RelativePotency { get; set; }

        public double LowRelativePotencyConfidenceInterval { get; set; }

        public double HighRelativePotencyConfidenceInterval { get; set; }

        public double CommonSlope { get; set; }
        public double CommonR2 { get; set; }

        public double ControlSlope { get; set; }
        public double ControlR2 { get; set; }
        public double SampleR2 { get; set; }
        public double SampleSlope { get; set; }
        public double SlopeRatio { get; set; }

        /// <summary>
        /// All ten statistics start as NaN, so a value never assigned reads as NaN rather than 0.
        /// Because NaN is unequal even to itself, test these values with double.IsNaN. The two
        /// curves and both names stay null until set.
        /// </summary>
        public PlaResultModelEntity()
        {
            CommonSlope = double.NaN;
            CommonR2 = double.NaN;
            ControlR2 = double.NaN;
            ControlSlope = double.NaN;
            SlopeRatio = double.NaN;
            SampleR2 = double.NaN;
            SampleSlope = double.NaN;
            RelativePotency = double.NaN;
            LowRelativePotencyConfidenceInterval = double.NaN;
            HighRelativePotencyConfidenceInterval = double.NaN;
        }
    }
}
