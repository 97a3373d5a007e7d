/*
 * Boundary configuration for a plot: a mode, a list of boundary entries, a list of rankings, and
 * three integer indices selecting settings.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot {
    public class BoundariesEntity {
        public BoundariesModeDal BoundariesMode { get; set; }
        
        public List<BoundaryEntity> Boundaries { get; set; }
        public List<RankingEntity> Rankings { get; set; }
        /// <summary>
        /// Plain integer selectors; no range check is made against any list here.
        /// </summary>
        public int SlopeSettingIndex { get; set; }
        public int SlowDissociationSettingIndex { get; set; }
        public int RLargerThanRmaxSettingIndex { get; set; }
    }

    public class BoundaryEntity {
        /// <summary>
        /// A const is inlined at compile time into every assembly that reads it, so changing the
        /// value requires rebuilding those assemblies.
        /// </summary>
        public const int DefaultBindingLevelPercent = 10;

        public string GroupId { get; set; }
        public BoundaryValueTypeDal ValueType { get; set; }
        public double Value { get; set; }
        public string SelectedControl { get; set; } 
        /// <summary>
        /// Integer link to a ranking, presumably matching RankingEntity.Id in
        /// BoundariesEntity.Rankings, though nothing here enforces it.
        /// </summary>
        public int RankingId { get; set; } 

        public int PercentHits { get; set; }
    }
}
