/*
 * Pla settings: a column class tagged with a Pla settings type, and a named settings model with
 * lower and upper limits that owns its list of results.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsColumnEntity : CurveSourceEntity
    {
        public PlaSettingsColumnTypeDal Type { get; set; }
    }

    public class PlaSettingsModelEntity
    {
        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public string Name { get; set; }

        public List<PlaResultModelEntity> Results { get; set; }

        /// <summary>
        /// Both limits start as NaN, and nothing here checks that LowerLimit is below UpperLimit.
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
