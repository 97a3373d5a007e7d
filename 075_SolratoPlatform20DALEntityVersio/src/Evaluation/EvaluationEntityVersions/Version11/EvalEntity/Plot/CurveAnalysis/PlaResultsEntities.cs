/*
 * Result types for Pla analysis: a column class tagged with a Pla result type, and a result that
 * pairs control and sample curves with relative potency, common, control and sample slopes and R2
 * values, and a slope ratio.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
    public class PlaResultColumnEntity : CurveSourceEntity
    {
        public PlaResultsColumnTypeDal Type { get; set; }       
    }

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
        /// All eight numbers start as NaN, so a value never set differs from a real 0; test with
        /// double.IsNaN, since NaN == NaN is false.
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
