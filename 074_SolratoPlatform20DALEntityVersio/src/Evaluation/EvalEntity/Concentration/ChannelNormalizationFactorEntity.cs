/*
 * One normalization factor tied to a run number and a cycle number, with the cycle stored as a
 * short.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public class ChannelNormalizationFactorEntity
    {
        public int RunNumber { get; set; }

        public short CycleNumber { get; set; }

        public double Factor { get; set; }
    }
}
