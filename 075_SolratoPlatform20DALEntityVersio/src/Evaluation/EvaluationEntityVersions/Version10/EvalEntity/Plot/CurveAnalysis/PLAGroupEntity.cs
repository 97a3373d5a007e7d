/*
 * Holds one group's lower and upper limits together with the curve settings for control and
 * sample.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurveAnalysis
{
    public class PLAGroupEntity
    {
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        public PLACurveEntity Control { get; set; }
        public PLACurveEntity Sample { get; set; }
    }
}
