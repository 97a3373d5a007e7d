using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// Settings related to all boundaries functionality.
    /// </summary>
    public class BoundariesEntity
    {
        /// <summary>
        /// Boundaries Mode - Off or Values in Chart.
        /// </summary>
        public BoundariesModeDal BoundariesMode { get; set; }

        /// <summary>
        /// List of boundaries.
        /// </summary>
        public List<BoundaryEntity> Boundaries { get; set; }

        /// <summary>
        /// Defines the rankings for this PLA item.
        /// </summary>
        public List<RankingEntity> Rankings { get; set; }

        /// <summary>
        /// Index of selected Slope setting.
        /// </summary>
        public int SlopeSettingIndex { get; set; }

        /// <summary>
        /// Index of selected SlowDissociation setting.
        /// </summary>
        public int SlowDissociationSettingIndex { get; set; }

        /// <summary>
        /// Index of selected RLargerThanRmax setting.
        /// </summary>
        public int RLargerThanRmaxSettingIndex { get; set; }
    }
}
