/*
 * One measured point keyed by CurveKey, carrying its results before and after normalization plus a
 * channel normalization factor.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
	public class PointEntity
	{
		public string CurveKey { get; set; }

		public PointResultsEntity ResultsBeforeNormalization { get; set; }
		
		public PointResultsEntity ResultsAfterNormalization { get; set; }
		
		public ChannelNormalizationFactorEntity ChannelNormalization { get; set; }
	}
}
