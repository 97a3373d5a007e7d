/*
 * Holds a PLA comparison of a sample curve with a control: both curves and names, the relative
 * potency with its confidence bounds, slope and R2 for the common, control and sample fits, and
 * their slope ratio.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
    public class PlaResultModelEntity
    {
        public PlaCurveEntity Control{ get; set; }
        public PlaCurveEntity Sample { get; set; }
        public string ControlName { get; set; }
        public string NonControlName { get; set; }
        public double RelativePotency { get; set; }
        public double LowRelativePotencyConfidenceInterval{ get; set; }
        public double HighRelativePotencyConfidenceInterval{ get; set; }
        public double CommonSlope { get; set; }
        public double CommonR2 { get; set; }
        public double ControlSlope { get; set; }
        public double ControlR2 { get; set; }
        public double SampleR2 { get; set; }
        public double SampleSlope { get; set; }
        public double SlopeRatio { get; set; } 

        /// <summary>
        /// Every double starts as NaN so an uncomputed statistic differs from a real zero; test
        /// with double.IsNaN because NaN never compares equal. The two curves and names start null.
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
