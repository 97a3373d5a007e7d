/*
 * Result of one PLA comparison between a control curve and a sample curve. It holds the relative
 * potency with its confidence bounds, the common-fit slope and R2, the separate control and sample
 * slopes and R2 values, and their slope ratio.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class PlaResultModelEntity
    {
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
    }
}
