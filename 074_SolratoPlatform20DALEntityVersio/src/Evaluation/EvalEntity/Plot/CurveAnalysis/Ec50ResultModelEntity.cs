/*
 * Holds one Ec50 comparison: control and sample curves with their names, the relative potency, and
 * its low and high confidence bounds.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50ResultModelEntity
    {
        public Ec50ResultModelEntity()
        {
            // The three numbers start as NaN rather than 0, so an unset value cannot pass for a
            // real 0. Test them with double.IsNaN, since NaN == NaN is false.
            RelativePotency = Double.NaN;
            LowRelativePotencyConfidenceInterval = Double.NaN;
            HighRelativePotencyConfidenceInterval = Double.NaN;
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
