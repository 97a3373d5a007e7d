/*
 * One EC50 comparison result: control and sample curves with their names, the relative potency,
 * and the potency's low and high confidence bounds.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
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
            // NaN stays the value until a number is assigned. NaN compares unequal even to itself,
            // so test these fields with double.IsNaN rather than ==.
            RelativePotency = Double.NaN;
            LowRelativePotencyConfidenceInterval = Double.NaN;
            HighRelativePotencyConfidenceInterval = Double.NaN;
        }
    }
}
