/*
 * Stores one normalization factor as plain settable values, keyed by a run number and a cycle
 * number.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    public class ChannelNormalizationFactorEntity
    {
        public int RunNumber { get; set; }

        public short CycleNumber { get; set; }

        public double Factor { get; set; }
    }
}
