/*
 * Holds a named set of Pla results with lower and upper limits. The constructor gives an empty
 * name and an empty list, and sets both limits to NaN, so unset limits stay distinct from 0; test
 * them with double.IsNaN.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsModelEntity
    {
        public PlaSettingsModelEntity()
        {
            Name = "";
            LowerLimit = Double.NaN;
            UpperLimit = Double.NaN;
            Results = new List<PlaResultModelEntity>();
        }

        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public string Name { get; set; }

        public List<PlaResultModelEntity> Results { get; set; }
    }
}
