/*
 * Holds a plot's boundary configuration: a mode, a list of boundary entries, three setting indices
 * and a list of rankings.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    public class BoundariesEntity
    {
        public BoundariesModeDal BoundariesMode { get; set; }
        public List<BoundaryEntity> Boundaries { get; set; }
        /// <summary>
        /// Stored as plain ints; nothing here checks them against any list bounds.
        /// </summary>
        public int SlopeSettingIndex { get; set; }
        public int SlowDissociationSettingIndex { get; set; }
        public int RLargerThanRmaxSettingIndex { get; set; }
        
        public List<RankingEntity> Rankings { get; set; }
    }
}
