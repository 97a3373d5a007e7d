/*
 * One named PLA settings model with lower and upper limits and its list of PLA results.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{ 
    public class PlaSettingsModelEntity
    {   
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        public string Name { get; set; }

        public List<PlaResultModelEntity> Results { get; set; }

        /// <summary>
        /// Limits start as NaN rather than 0, the name as empty and the results as an empty list.
        /// </summary>
        public PlaSettingsModelEntity()
        {
            Name = "";
            LowerLimit = Double.NaN;
            UpperLimit = Double.NaN;
            Results = new List<PlaResultModelEntity>();
        }
    }
}
