/*
 * One point on a curve identified by CurveKey, holding its results before and after normalization
 * and the channel normalization factor for its run and cycle.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public class PointEntity
    {
        public string CurveKey { get; set; }

        public PointResultsEntity ResultsBeforeNormalization { get; set; }

        public PointResultsEntity ResultsAfterNormalization { get; set; }

        public ChannelNormalizationFactorEntity ChannelNormalization { get; set; }
    }
}
