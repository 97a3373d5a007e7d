/*
 * Describes one measured point of a curve, identified by CurveKey. It holds results before and
 * after normalization and the normalization factor applied.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    public class PointEntity
    {
        public string CurveKey { get; set; }
        public PointResultsEntity ResultsBeforeNormalization { get; set; }
        public PointResultsEntity ResultsAfterNormalization { get; set; }
        public ChannelNormalizationFactorEntity ChannelNormalization { get; set; }
    }
}
