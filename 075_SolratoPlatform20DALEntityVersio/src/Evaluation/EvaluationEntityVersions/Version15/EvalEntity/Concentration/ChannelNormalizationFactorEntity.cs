/*
 * Stores one normalization factor for a run and a cycle. CycleNumber is a short, so it can hold at
 * most 32767.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    public class ChannelNormalizationFactorEntity
    {
        public int RunNumber { get; set; }

        public short CycleNumber { get; set; }

        public double Factor { get; set; }
    }
}
