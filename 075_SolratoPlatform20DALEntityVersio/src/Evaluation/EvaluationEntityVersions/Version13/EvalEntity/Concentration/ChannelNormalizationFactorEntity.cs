/*
 * Records one normalization factor as a double, tied to a run number and a short cycle number.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
    public class ChannelNormalizationFactorEntity
    {
        public int RunNumber { get; set; }

        public short CycleNumber { get; set; }

        public double Factor { get; set; }
    }
}
