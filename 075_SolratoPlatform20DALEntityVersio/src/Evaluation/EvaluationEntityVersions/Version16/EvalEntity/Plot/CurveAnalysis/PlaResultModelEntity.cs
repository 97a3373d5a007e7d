/*
 * One PLA comparison result: control and sample curves with their names, the relative potency and
 * its confidence bounds, slope and R2 values for the common fit, the control and the sample, and a
 * slope ratio.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    public class PlaResultModelEntity
    {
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

        public PlaResultModelEntity()
        {
            // Every double starts as NaN, so an unset statistic cannot be mistaken for a real 0.
            // NaN is unequal to itself, so check it with double.IsNaN. Arithmetic on an unset
            // value also gives NaN; for example, NaN / 1.2 is NaN.
            CommonSlope = Double.NaN;
            CommonR2 = Double.NaN; 
            ControlR2 = Double.NaN;
            ControlSlope = Double.NaN;
            SlopeRatio = Double.NaN;
            SampleR2 = Double.NaN;
            SampleSlope = Double.NaN;
            RelativePotency = Double.NaN;
            LowRelativePotencyConfidenceInterval = Double.NaN;
            HighRelativePotencyConfidenceInterval = Double.NaN;

        }

    }
}
