/*
 * One Ec50 comparison of a sample curve against a control curve, with the names of both and the
 * relative potency.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50ResultModelEntity
    {
        public double RelativePotency { get; set; }
        public Ec50CurveEntity Control { get; set; }
        public Ec50CurveEntity Sample { get; set; }
        public string ControlName { get; set; }
        public string NonControlName { get; set; }

        /// <summary>
        /// RelativePotency starts as NaN; test it with double.IsNaN, since NaN == NaN is false.
        /// </summary>
        public Ec50ResultModelEntity()
        {
            RelativePotency = double.NaN;
        }
    }
}
