/*
 * Plot boundary settings: a mode, a list of boundaries, a list of rankings, and three setting
 * indexes.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot
{
    public class BoundariesEntity
    {
        public BoundariesModeDal BoundariesMode { get; set; }
        public List<BoundaryEntity> Boundaries { get; set; }
        public List<RankingEntity> Rankings { get; set; }
        /// <summary>
        /// These three are plain ints with no range check here, whatever they index into.
        /// </summary>
        public int SlopeSettingIndex { get; set; }
        public int SlowDissociationSettingIndex { get; set; }
        public int RLargerThanRmaxSettingIndex { get; set; }
    }
}
