/*
 * Holds a plot's boundary configuration: a boundaries mode, lists of boundaries and rankings, and
 * three integer setting indices.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot
{
    public class BoundariesEntity
    {
        public BoundariesModeDal BoundariesMode { get; set; }
        /// <summary>
        /// No constructor creates either list, so both Boundaries and Rankings stay null until they
        /// are assigned.
        /// </summary>
        public List<BoundaryEntity> Boundaries { get; set; }
        public List<RankingEntity> Rankings { get; set; }
        public int SlopeSettingIndex { get; set; }
        public int SlowDissociationSettingIndex { get; set; }
        public int RLargerThanRmaxSettingIndex { get; set; }
    }
}
