/*
 * Holds a plot's boundary settings: a mode, a list of boundaries, a list of rankings and three
 * integer setting indexes.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot
{
    public class BoundariesEntity
    {
        public BoundariesModeDal BoundariesMode { get; set; }

        public List<BoundaryEntity> Boundaries { get; set; }

        public List<RankingEntity> Rankings { get; set; }
        /// <summary>
        /// The three indexes are plain ints that nothing here checks against any list, so an
        /// out-of-range value is kept as given.
        /// </summary>
        public int SlopeSettingIndex { get; set; }

        public int SlowDissociationSettingIndex { get; set; }

        public int RLargerThanRmaxSettingIndex { get; set; }
    }
}
