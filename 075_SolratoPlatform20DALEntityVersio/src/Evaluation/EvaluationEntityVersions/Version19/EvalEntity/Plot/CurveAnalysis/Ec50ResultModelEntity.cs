/*
 * One EC50 comparison of a control curve and a sample curve, with their names, the relative
 * potency and its confidence bounds. The constructor sets the three numbers to NaN, so a missing
 * value differs from 0. Tests need double.IsNaN, because NaN never equals itself.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50ResultModelEntity
    {
        public double RelativePotency { get; set; }
        public Ec50CurveEntity Control { get; set; }
        public Ec50CurveEntity Sample { get; set; }
        public string ControlName { get; set; }
        public string NonControlName { get; set; }
        public double LowRelativePotencyConfidenceInterval { get; set; }
        public double HighRelativePotencyConfidenceInterval { get; set; }

        public Ec50ResultModelEntity()
        {
            RelativePotency = double.NaN;
            LowRelativePotencyConfidenceInterval = double.NaN;
            HighRelativePotencyConfidenceInterval = double.NaN;
        }
    }
}
