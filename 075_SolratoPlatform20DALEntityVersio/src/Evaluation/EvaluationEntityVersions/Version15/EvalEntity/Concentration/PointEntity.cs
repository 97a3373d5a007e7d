/*
 * Stores one point of a curve: its results before and after normalization, and its channel
 * normalization factor.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    public class PointEntity
    {
        public string CurveKey { get; set; }

        public PointResultsEntity ResultsBeforeNormalization { get; set; }

        public PointResultsEntity ResultsAfterNormalization { get; set; }

        public ChannelNormalizationFactorEntity ChannelNormalization { get; set; }
    }
}
