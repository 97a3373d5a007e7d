/*
 * Holds one named PLA setting with a lower and upper limit and the list of results computed under
 * it.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsModelEntity
    {
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        public string Name { get; set; }
        public List<PlaResultModelEntity> Results { get; set; }

        /// <summary>
        /// Name starts empty rather than null, both limits start as NaN to mean unset, and Results
        /// starts as an empty list.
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
