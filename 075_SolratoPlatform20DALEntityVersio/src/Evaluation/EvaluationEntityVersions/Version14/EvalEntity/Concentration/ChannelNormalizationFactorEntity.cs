/*
 * Serializable record of one double factor, keyed by an int run number and a 16-bit cycle number.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
    [Serializable()]
    public class ChannelNormalizationFactorEntity
    {
        public int RunNumber { get; set; }
        public Int16 CycleNumber { get; set; }
        public double Factor { get; set; }
    }
}
