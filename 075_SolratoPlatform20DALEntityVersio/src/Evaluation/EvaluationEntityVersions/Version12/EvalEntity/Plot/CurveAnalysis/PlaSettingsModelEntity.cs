/*
 * A named Pla setting with lower and upper limits and the results computed under it.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsModelEntity
    {
        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public string Name { get; set; }

        public List<PlaResultModelEntity> Results { get; set; }

        /// <summary>
        /// Limits start as NaN and the name and list start non-null; with a NaN limit every &lt; or
        /// &gt; test against it is false.
        /// </summary>
        public PlaSettingsModelEntity()
        {
            Name = "";
            LowerLimit = double.NaN;
            UpperLimit = double.NaN;
            Results = new List<PlaResultModelEntity>();
        }
    }
}
