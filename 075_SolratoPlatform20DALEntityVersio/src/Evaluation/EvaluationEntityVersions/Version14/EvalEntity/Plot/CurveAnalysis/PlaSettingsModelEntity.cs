/*
 * Named PLA setting with lower and upper limits and its list of results. A new instance gets an
 * empty name, NaN limits (test them with double.IsNaN) and an empty result list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsModelEntity
    {
        public PlaSettingsModelEntity()
        {
            Name = "";
            LowerLimit = double.NaN;
            UpperLimit = double.NaN;
            Results = new List<PlaResultModelEntity>();
        }

        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        public string Name { get; set; }
        public List<PlaResultModelEntity> Results { get; set; }
    }
}
