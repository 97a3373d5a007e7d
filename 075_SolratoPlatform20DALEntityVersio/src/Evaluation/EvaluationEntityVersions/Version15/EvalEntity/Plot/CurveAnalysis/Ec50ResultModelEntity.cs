/*
 * Holds one EC50 comparison between a control curve and a sample curve, with their names, the
 * relative potency and its confidence interval bounds.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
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
        /// Numeric results start as NaN, not 0. NaN never equals itself, so test with double.IsNaN.
        /// </summary>
        public Ec50ResultModelEntity()
        {
            RelativePotency = Double.NaN;
            LowRelativePotencyConfidenceInterval = Double.NaN;
            HighRelativePotencyConfidenceInterval = Double.NaN;
        }
    }
}
