/*
 * One named PLA settings entry with lower and upper limits and a list of PlaResultModelEntity
 * results. The constructor sets an empty name, NaN limits until assigned and an empty result list.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsModelEntity
    {
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        public string Name { get; set; }
        public List<PlaResultModelEntity> Results { get; set; }
	
        public PlaSettingsModelEntity()
        {
            Name = "";
            LowerLimit = Double.NaN;
            UpperLimit = Double.NaN;
            Results = new List<PlaResultModelEntity>();
        }
    }
}
