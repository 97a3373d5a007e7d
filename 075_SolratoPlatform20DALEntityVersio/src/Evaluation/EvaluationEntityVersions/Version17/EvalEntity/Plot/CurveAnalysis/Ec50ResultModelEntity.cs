/*
 * Stores the result of comparing a sample EC50 curve with a control: the two curves, their names,
 * the relative potency and its confidence bounds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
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

        /// <summary>
        /// NaN marks the three doubles as not computed, since 0 would read as a real value; NaN
        /// never compares equal, so test it with double.IsNaN.
        /// </summary>
        public Ec50ResultModelEntity()
        {
            RelativePotency = double.NaN;
            LowRelativePotencyConfidenceInterval = double.NaN;
            HighRelativePotencyConfidenceInterval = double.NaN;
        }
    }
}
