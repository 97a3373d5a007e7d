/*
 * One Pla settings model: a name, lower and upper limits and its list of result models.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsModelEntity
    {
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }

        public string Name { get; set; }

        public List<PlaResultModelEntity> Results { get;  set; }

        /// <summary>
        /// The limits start as NaN, Name starts as a non-null empty string and Results starts as an
        /// empty list, so callers can add results without a null check.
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
