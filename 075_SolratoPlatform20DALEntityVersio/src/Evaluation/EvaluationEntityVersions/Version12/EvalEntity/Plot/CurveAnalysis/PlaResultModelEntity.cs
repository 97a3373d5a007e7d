/*
 * One Pla comparison of a sample curve against a control curve, with the names of both and slope,
 * R2, slope ratio and relative potency figures.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    public class PlaResultModelEntity
    {
        public PlaCurveEntity Control { get; set; }
        public PlaCurveEntity Sample { get; set; }
        public string ControlName { get; set; }
        public string NonControlName { get; set; }

        public double RelativePotency { get; set; }
        public double CommonSlope { get; set; }
        public double CommonR2 { get; set; }
        public double ControlSlope { get; set; }
        public double ControlR2 { get; set; }
        public double SampleR2 { get; set; }
        public double SampleSlope { get; set; }
        public double SlopeRatio { get; set; }

        /// <summary>
        /// Every numeric result starts as NaN, so a value never filled can be told from a real 0.0
        /// with double.IsNaN; any comparison against NaN, such as CommonR2 &gt; 0.9, is false.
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
        }
    }
}
