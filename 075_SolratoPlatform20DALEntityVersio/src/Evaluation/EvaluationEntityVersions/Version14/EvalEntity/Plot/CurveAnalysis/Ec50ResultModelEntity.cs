/*
 * One EC50 comparison of a control curve against a sample curve, with both names, a relative
 * potency and its confidence bounds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50ResultModelEntity
    {
        public Ec50ResultModelEntity()
        {
            // The three numbers start as NaN to mark them unset. Any comparison with NaN is false,
            // so readers must test with double.IsNaN rather than with equality or range checks.
            RelativePotency = double.NaN;
            LowRelativePotencyConfidenceInterval = double.NaN;
            HighRelativePotencyConfidenceInterval = double.NaN;
        }

        public double RelativePotency { get; set; }
        public Ec50CurveEntity Control { get; set; }
        public Ec50CurveEntity Sample { get; set; }
        public string ControlName { get; set; }
        public string NonControlName { get; set; }
        public double LowRelativePotencyConfidenceInterval { get; set; }
        public double HighRelativePotencyConfidenceInterval { get; set; }
    }
}
