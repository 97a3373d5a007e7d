/*
 * Holds plot boundary settings: a mode, a list of boundaries, a list of rankings, and three
 * integer setting indices.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.RankingCutOff;

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class BoundariesEntity
    {
        public BoundariesModeDal BoundariesMode { get; set; }

        /// <summary>
        /// Neither list is created here, so both are null until they are assigned or deserialized.
        /// </summary>
        public List<BoundaryEntity> Boundaries { get; set; }
        public List<RankingEntity> Rankings { get; set; }
        
        public int SlopeSettingIndex { get; set; }

        public int SlowDissociationSettingIndex { get; set; }

        public int RLargerThanRmaxSettingIndex { get; set; }
    }
}
