/*
 * Holds channel normalization data: a list of points, plus the per-run, per-cycle factor that
 * PointEntity refers to.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    using System.Collections.Generic;

    public class ChannelNormalizationEntity
    {
        public List<PointEntity> ChannelNormalizationPoints { get; set; }
    }

    public class ChannelNormalizationFactorEntity
    {
        public int RunNumber { get; set; }
        /// <summary>
        /// Declared as a short, so cycle numbers cannot go above 32767.
        /// </summary>
        public short CycleNumber { get; set; }
        public double Factor { get; set; }
    }
}
