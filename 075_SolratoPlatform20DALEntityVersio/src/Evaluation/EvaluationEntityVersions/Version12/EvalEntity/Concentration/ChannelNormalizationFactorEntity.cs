/*
 * Records one normalization factor as a double, keyed by a run number and a cycle number held as a
 * 16-bit short.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class ChannelNormalizationFactorEntity
    {
        public int RunNumber { get; set; }
        public short CycleNumber { get; set; }
        public double Factor { get; set; }
    }
}
