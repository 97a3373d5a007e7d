/*
 * Records one curve's point results both before and after normalization, plus the channel
 * normalization factor, keyed by CurveKey.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class PointEntity
    {
        public string CurveKey { get; set; }
        public PointResultsEntity ResultsBeforeNormalization { get; set; }
        
        public PointResultsEntity ResultsAfterNormalization { get; set; }
        public ChannelNormalizationFactorEntity ChannelNormalization { get; set; }
    }
}
